// Stand-in for the embedded browser's runtime (JCUtils.CefGlue). No renderer is rebuilt: the runtime
// keeps the script extensions the program registers and lets the host play the page's part, calling
// a registered native function with plain .NET values as the page's script would.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace JCUtils.CefGlue
{
    public abstract class CefApp
    {
        protected virtual void OnBeforeCommandLineProcessing(string processType, CefCommandLine commandLine)
        {
        }

        protected virtual CefRenderProcessHandler GetRenderProcessHandler()
        {
            return null;
        }

        internal void Start()
        {
            OnBeforeCommandLineProcessing(string.Empty, new CefCommandLine());
            CefRenderProcessHandler handler = GetRenderProcessHandler();
            if (handler != null)
                handler.WebKitInitialized();
        }
    }

    public sealed class CefCommandLine
    {
    }

    public abstract class CefRenderProcessHandler
    {
        protected virtual void OnWebKitInitialized()
        {
        }

        internal void WebKitInitialized()
        {
            OnWebKitInitialized();
        }
    }

    public abstract class CefV8Handler
    {
        protected abstract bool Execute(string name, CefV8Value obj, CefV8Value[] arguments, out CefV8Value returnValue, out string exception);

        internal bool Call(string name, CefV8Value[] arguments, out CefV8Value returnValue, out string exception)
        {
            return Execute(name, CefV8Value.CreateUndefined(), arguments, out returnValue, out exception);
        }
    }

    public static class CefRuntime
    {
        class Extension
        {
            public string Code;
            public CefV8Handler Handler;
        }

        static readonly Dictionary<string, Extension> extensions = new Dictionary<string, Extension>();

        /// <summary>
        /// Starts the runtime for the program's application object: command-line processing, then the
        /// render process's WebKit initialisation, where the program registers its extensions.
        /// </summary>
        public static void Initialize(CefApp application)
        {
            lock (extensions)
                extensions.Clear();
            application.Start();
        }

        public static void Shutdown()
        {
            lock (extensions)
                extensions.Clear();
        }

        public static void RegisterExtension(string extensionName, string javascriptCode, CefV8Handler handler)
        {
            lock (extensions)
                extensions[extensionName] = new Extension { Code = javascriptCode, Handler = handler };
        }

        /// <summary>
        /// The page's part: calls the native function <paramref name="functionName"/> that the
        /// extension's script declares, with the arguments turned into script values, and returns the
        /// string the handler gives back.
        /// </summary>
        public static string Invoke(string extensionName, string functionName, params object[] args)
        {
            Extension extension;
            lock (extensions)
            {
                if (!extensions.TryGetValue(extensionName, out extension))
                    throw new InvalidOperationException(extensionName + " is not defined");
            }
            if (!Regex.IsMatch(extension.Code, @"native function " + Regex.Escape(functionName) + @"\("))
                throw new InvalidOperationException(extensionName + "." + functionName + " is not a function");

            CefV8Value[] arguments = Array.ConvertAll(args ?? new object[0], CefV8Value.FromObject);
            CefV8Value returnValue;
            string exception;
            if (!extension.Handler.Call(functionName, arguments, out returnValue, out exception) || exception != null)
                throw new InvalidOperationException(exception ?? functionName + " failed");
            return returnValue == null ? null : returnValue.GetStringValue();
        }
    }
}
