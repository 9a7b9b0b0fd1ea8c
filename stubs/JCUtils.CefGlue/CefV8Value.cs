// Stand-in for the embedded browser's script value (JCUtils.CefGlue): holds a plain .NET value.
using System;
using System.Collections;

namespace JCUtils.CefGlue
{
    public sealed class CefV8Value
    {
        readonly object value;
        readonly bool undefined;

        CefV8Value(object value, bool undefined)
        {
            this.value = value;
            this.undefined = undefined;
        }

        public bool IsString { get { return value is string; } }
        /// <summary>
        /// IsInt and IsDouble exclude each other in this stub. In CEF, IsDouble is also true for an
        /// int value, and a whole number from script reads as an int.
        /// </summary>
        public bool IsInt { get { return value is int; } }
        public bool IsDouble { get { return value is double; } }
        public bool IsBool { get { return value is bool; } }
        public bool IsArray { get { return value is CefV8Value[]; } }
        public bool IsNull { get { return value == null && !undefined; } }
        public bool IsUndefined { get { return undefined; } }

        public string GetStringValue() { return value as string; }
        public int GetIntValue() { return Convert.ToInt32(value); }
        public double GetDoubleValue() { return Convert.ToDouble(value); }
        public bool GetBoolValue() { return (bool)value; }
        public int GetArrayLength() { return ((CefV8Value[])value).Length; }
        public CefV8Value GetValue(int index) { return ((CefV8Value[])value)[index]; }

        public static CefV8Value CreateString(string value)
        {
            return new CefV8Value(value ?? string.Empty, false);
        }

        internal static CefV8Value CreateUndefined()
        {
            return new CefV8Value(null, true);
        }

        /// <summary>
        /// A script value for a plain .NET value: strings, ints, doubles (other numbers become
        /// doubles, as script numbers are), bools, null and arrays of these.
        /// </summary>
        internal static CefV8Value FromObject(object obj)
        {
            if (obj == null || obj is string || obj is int || obj is double || obj is bool)
                return new CefV8Value(obj, false);
            if (obj is IEnumerable items)
            {
                var list = new System.Collections.Generic.List<CefV8Value>();
                foreach (object item in items)
                    list.Add(FromObject(item));
                return new CefV8Value(list.ToArray(), false);
            }
            return new CefV8Value(Convert.ToDouble(obj), false);
        }
    }
}
