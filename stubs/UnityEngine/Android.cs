// Stand-in for Unity's Android bridge and the device behind it: the activity runs its runnables,
// toasts and opened pages are printed, and there is no store app to open a store page.
using System;
using System.Linq;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        protected readonly string className;
        readonly object[] state;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; state = args; }

        public T GetStatic<T>(string field)
        {
            // Only these three fields are known here; any other gives null, which the cast turns
            // into an exception for a value type, where Unity reads the Java field.
            object v = field == "currentActivity" ? new AndroidJavaObject("activity") : field == "LENGTH_SHORT" ? 0 : field == "ACTION_VIEW" ? (object)"android.intent.action.VIEW" : null;
            return (T)v;
        }
        public T CallStatic<T>(string method, params object[] args) { return (T)Invoke(method, args); }
        public T Call<T>(string method, params object[] args) { return (T)Invoke(method, args); }
        public void Call(string method, params object[] args) { Invoke(method, args); }
        public void CallStatic(string method, params object[] args) { Invoke(method, args); }

        object Invoke(string method, object[] args)
        {
            switch (method)
            {
                case "getApplicationContext": return new AndroidJavaObject("context");
                case "runOnUiThread": ((AndroidJavaRunnable)args[0])(); return null;
                case "makeText": return new AndroidJavaObject("toast", args[1]);
                case "show": Console.WriteLine("toast: " + state[0]); return null;
                case "getItOnGooglePlay": Console.WriteLine("store app: none for " + args.Last()); return false;
                case "parse": return new AndroidJavaObject("uri", args[0]);
                case "setAction": case "setData": state.SetValue(args[0], 0); return this;
                case "startActivity": Console.WriteLine("start activity: " + args[0]); return null;
                // Any other method does nothing and returns null here instead of calling into
                // Java.
                default: return null;
            }
        }
        public override string ToString() { return className + (state.Length > 0 ? " " + string.Join(" ", state) : ""); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
