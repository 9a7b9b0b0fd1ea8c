/*
 * Checks the script bridge between a page and C# objects. CreateJsCodeByObject turns an object's
 * public methods into script that declares each one as a native function. A CefJsV8Handler
 * wrapping an object then routes each script call by method name to the matching method and
 * returns its result as a string. Labels supplies mixed argument kinds and a void method, while
 * FewerLabels lacks most of them so calls to missing methods can be tested.
 */
using System;
using System.Linq;
using JCUtils.CefGlue;
using Xunit;

namespace PrintClient.Tests
{
    public class BridgeHandlerTests
    {
        public class Labels
        {
            public string Describe(string name, int copies, object[] sizes)
            {
                return name + " x" + copies + " " + string.Join("/", sizes.Select(s => s.ToString()));
            }

            public void Forget(string name)
            {
            }

            public string Measure(double width)
            {
                return width + " mm";
            }

            public string Extra()
            {
                return "extra";
            }
        }

        public class FewerLabels
        {
            public void Forget(string name)
            {
            }
        }

        [Fact]
        public void ScriptCallsReachTheObjectsPublicMethods()
        {
            string code = CefJavaScriptEx.CreateJsCodeByObject(new Labels(), "Labels");
            Assert.Contains("Labels.Describe = function() {\n    native function Describe();", code);
            CefRuntime.RegisterExtension("Labels", code, new CefJsV8Handler(new Labels()));
            // Arguments arrive in order, and the array argument reaches Describe as object[],
            // which joins its items with "/", so 40 and 30.5 give "40/30.5".
            Assert.Equal("tea x2 40/30.5", CefRuntime.Invoke("Labels", "Describe", "tea", 2, new object[] { 40, 30.5 }));
            // A void method yields an empty string, not null.
            Assert.Equal("", CefRuntime.Invoke("Labels", "Forget", "tea"));
            Assert.Equal(40.5 + " mm", CefRuntime.Invoke("Labels", "Measure", 40.5));
            // Print is not declared in the script code at all, so it is refused with an exception,
            // unlike Extra below, which is declared but has no method to reach.
            Assert.Throws<InvalidOperationException>(() => CefRuntime.Invoke("Labels", "Print"));

            // A function the script declares but the handler's object lacks gives an empty result.
            CefRuntime.RegisterExtension("Fewer", code, new CefJsV8Handler(new FewerLabels()));
            Assert.Equal("", CefRuntime.Invoke("Fewer", "Extra"));
        }
    }
}
