using PrintClient.Websocket;

namespace PrintClient.CustomerController
{
    /// <summary>
    /// The main program's handler of the page's WebSocket messages, registered under the key "pc".
    /// </summary>
    public class PCClientHandler : JsEvent
    {
    }
}
