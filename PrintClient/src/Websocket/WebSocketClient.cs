using QuameVex;
using System;
using System.Windows.Forms;

namespace PrintClient.Websocket
{
    /// <summary>
    /// 回调
    /// </summary>
    /// <param name="data"></param>
    public delegate void JsCallResultDelegate(String data);
}
