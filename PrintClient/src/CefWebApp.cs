/*
 * Gives CEF one render-process handler instance, created with this app object, and leaves
 * command-line processing unchanged.
 */
using JCUtils.CefGlue;

namespace PrintClient
{
    sealed class CefWebApp : CefApp
    {
        protected override void OnBeforeCommandLineProcessing(string processType, CefCommandLine commandLine)
        {
        }

        readonly CefRenderProcessHandler _renderProcessHandler = new DemoRenderProcessHandler();

        protected override CefRenderProcessHandler GetRenderProcessHandler()
        {
            return _renderProcessHandler;
        }
    }
}
