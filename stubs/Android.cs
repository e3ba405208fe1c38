// Stand-in for Unity's bridge to Android Java (AndroidJavaClass / AndroidJavaObject): there is no device
// here, so each call into Java is printed with its class, method and arguments. An object passed as an
// argument shows its class and the calls made on it so far. GetStatic of a constant gives the constant's
// name; java.io.File's exists answers whether that file exists on this machine; nothing else is faked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;
        readonly object[] made;
        readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            made = args;
        }

        public void Call(string methodName, params object[] args) { Record(methodName, args); }

        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            if (typeof(T) == typeof(bool) && className == "java.io.File" && methodName == "exists")
                return (T)(object)File.Exists((string)made[0]);
            return Result<T>(methodName, args);
        }

        public void CallStatic(string methodName, params object[] args) { Record(methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return Result<T>(methodName, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            Console.WriteLine("[Android] " + className + "." + fieldName);
            if (typeof(T) == typeof(string)) return (T)(object)fieldName;
            return Result<T>(fieldName, null);
        }

        /// <summary>An object typed AndroidJavaObject records what it was made from; other types give their default.</summary>
        T Result<T>(string member, object[] args)
        {
            if (typeof(T) != typeof(AndroidJavaObject)) return default(T);
            return (T)(object)new AndroidJavaObject(className + "." + member + (args == null ? "" : "(" + Show(args) + ")"));
        }

        void Record(string methodName, object[] args)
        {
            string call = methodName + "(" + Show(args) + ")";
            Console.WriteLine("[Android] " + className + "." + call);
            calls.Add(call);
        }

        static string Show(object[] args) => string.Join(", ", args.Select(a =>
            a is string s ? "\"" + s + "\"" : a is bool b ? (b ? "true" : "false") : Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture)));

        public override string ToString() =>
            className + (made.Length > 0 ? "(" + Show(made) + ")" : "") + (calls.Count > 0 ? "{" + string.Join(", ", calls) + "}" : "");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
