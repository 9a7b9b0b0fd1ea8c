/*
 * Bridges script calls into a .NET object by reflection. The called name is looked up as a public
 * method on the wrapped object, and each V8 argument is converted to a string, int, double, bool,
 * null or object array. The method is then invoked and its result is sent back to script as a
 * string. A missing method, a void method or a null result all yield an empty string.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using JCUtils.CefGlue;

namespace PrintClient
{
    public class CefJsV8Handler : CefV8Handler
    {
        /// <summary>
        /// The object whose public methods script may call; its runtime type decides which names
        /// resolve.
        /// </summary>
        object JsObject = null;
        public CefJsV8Handler(object obj)
        {
            JsObject = obj;
        }

        protected override bool Execute(string name, JCUtils.CefGlue.CefV8Value obj, JCUtils.CefGlue.CefV8Value[] arguments, out JCUtils.CefGlue.CefV8Value returnValue, out string exception)
        {
            string str = string.Empty;

            object result = null;//方法内定义的结果变量
            System.Type type = JsObject.GetType();

            //获取JsObject特定方法对象
            System.Reflection.MethodInfo method = type.GetMethod(name);
            if (method != null)
            {
                if (arguments.Length != 0)
                {
                    //定义方法参数 与arguments等长度
                    object[] parameters = new object[arguments.Length];
                    CefV8Value cefV8Value = null;
                    //循环自动转换bool int string值
                    for (int i = 0, len = arguments.Length; i < len; i++)
                    {
                        cefV8Value = arguments[i];
                        
                        // Int is tested before double, so a JavaScript 3 reaches the method as int
                        // 3 while 3.5 arrives as double 3.5; a value of any type not listed here,
                        // such as an object or function, leaves its slot null.
                        if (cefV8Value.IsString)
                        {
                            parameters[i] = cefV8Value.GetStringValue();
                        }
                        else if (cefV8Value.IsInt)
                        {
                            parameters[i] = cefV8Value.GetIntValue();
                        }
                        else if (cefV8Value.IsDouble)
                        {
                            parameters[i] = cefV8Value.GetDoubleValue();
                        }
                        else if (cefV8Value.IsArray)
                        {
                            // Arrays are converted one level deep into object[]; elements that are
                            // not string, int or double stay null, so a nested array or a bool
                            // inside becomes null.
                            int length = cefV8Value.GetArrayLength();
                            object[] arr = new object[length];
                            for (int index = 0; index < length; index++)
                            {
                                CefV8Value val = cefV8Value.GetValue(index);
                                if(val.IsString)
                                {
                                    arr[index] = val.GetStringValue();
                                }
                                else if (val.IsInt)
                                {
                                    arr[index] = val.GetIntValue();
                                }
                                else if (val.IsDouble)
                                {
                                    arr[index] = val.GetDoubleValue();
                                }
                            }

                            parameters[i] = arr; 
                        }
                        else if (cefV8Value.IsBool)
                        {
                            parameters[i] = cefV8Value.GetBoolValue();
                        }
                        else if (cefV8Value.IsNull || cefV8Value.IsUndefined)
                        {
                            parameters[i] = null;
                        }
                    }
                    // The converted values are passed by position, so script must supply them in
                    // the method's parameter order and with types those parameters accept.
                    result = method.Invoke(JsObject, parameters);

                }
                else
                {
                    result = method.Invoke(JsObject, null);
                }
            }

            if (result != null)
            {
                str = result.ToString();
            }

            // Every outcome is reported as handled with no exception text; the .NET result goes
            // through ToString, so a bool true comes back to script as the string "True".
            returnValue = CefV8Value.CreateString(str);
            exception = null;
            return true;
        }
    }
}
