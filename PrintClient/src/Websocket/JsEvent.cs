namespace PrintClient.Websocket
{
    /// <summary>
    /// Base of the handlers that HandlerHelper routes the page's WebSocket messages to. A handler's
    /// public methods of the form method(Socket client, string data) are what a message can call.
    /// </summary>
    public abstract class JsEvent
    {
    }
}
