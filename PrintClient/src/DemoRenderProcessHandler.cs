/*
 * When WebKit initialises, wraps a PrintJobJsEvent in the reflection-based V8 handler and
 * registers it as a JavaScript extension named "Cef", with code generated from that object.
 */
using JCUtils.CefGlue;

namespace PrintClient
{
    class DemoRenderProcessHandler : CefRenderProcessHandler
    {
        public CefV8Handler Cef;

        public void RegisterJs()
        {
            var jsMethod = new PrintJobJsEvent();
            Cef = new CefJsV8Handler(jsMethod);
            string code = CefJavaScriptEx.CreateJsCodeByObject(jsMethod, "Cef");

            CefRuntime.RegisterExtension("Cef", code, Cef);
        }

        protected override void OnWebKitInitialized()
        {
            RegisterJs();
        }
    }
}
