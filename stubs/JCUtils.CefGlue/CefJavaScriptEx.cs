// Stand-in for the embedded browser's helper (JCUtils.CefGlue) that writes an extension's script.
using System.Reflection;
using System.Text;

namespace JCUtils.CefGlue
{
    public static class CefJavaScriptEx
    {
        /// <summary>
        /// The extension script for <paramref name="obj"/>: an object named <paramref name="name"/>
        /// with one function per public instance method, each calling the native function of the
        /// same name with its arguments.
        /// </summary>
        public static string CreateJsCodeByObject(object obj, string name)
        {
            var code = new StringBuilder();
            code.AppendFormat("var {0};\nif (!{0}) {0} = {{}};\n(function() {{\n", name);
            foreach (MethodInfo method in obj.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                if (method.IsSpecialName)
                    continue;
                code.AppendFormat("  {0}.{1} = function() {{\n    native function {1}();\n    return {1}.apply(this, arguments);\n  }};\n", name, method.Name);
            }
            code.Append("})();\n");
            return code.ToString();
        }
    }
}
