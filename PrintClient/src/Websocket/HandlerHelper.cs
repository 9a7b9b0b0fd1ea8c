using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Reflection;
using Newtonsoft.Json.Linq;
using QuameVex;

namespace PrintClient.Websocket
{
    /// <summary>
    /// Routes a message {"key":"form","method":"OpenForm","data":"2"} to the handler registered under
    /// its key, calling the handler's public method(Socket client, string data).
    /// </summary>
    public class HandlerHelper
    {
        private static readonly Dictionary<string, JsEvent> handlers = new Dictionary<string, JsEvent>();

        public static void RegisterHandler(string key, JsEvent handler)
        {
            lock (handlers)
            {
                handlers[key] = handler;
            }
        }

        /// <summary>
        /// Unknown keys and methods, and messages that are not such an object, are logged and do nothing.
        /// </summary>
        public static void Dispatch(Socket client, string message)
        {
            try
            {
                JObject request = JObject.Parse(message);
                string key = (string)request["key"];
                string methodName = (string)request["method"];
                JsEvent handler;
                lock (handlers)
                {
                    handlers.TryGetValue(key ?? string.Empty, out handler);
                }
                MethodInfo method = handler == null || methodName == null ? null
                    : handler.GetType().GetMethod(methodName, new[] { typeof(Socket), typeof(string) });
                if (method == null)
                {
                    LogInfoManager.Log(string.Format("[{0}]:no handler for {1}.{2}", MethodBase.GetCurrentMethod().Name, key, methodName));
                    return;
                }
                method.Invoke(handler, new object[] { client, (string)request["data"] });
            }
            catch (Exception ex)
            {
                LogInfoManager.Log(string.Format("[{0}]:{1}", MethodBase.GetCurrentMethod().Name, ex.Message));
            }
        }
    }
}
