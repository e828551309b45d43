// Stand-in for Unity's Android Java bridge (own code, not the engine's): no Java here. Objects and
// classes construct without error and their calls return defaults (a pay plugin's "pay" is cancelled);
// a proxy's methods can be called by name through Invoke, as Java would call them.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        readonly AndroidJavaProxy _proxy;

        public AndroidJavaObject(string className, params object[] args) { _proxy = (args ?? new object[0]).OfType<AndroidJavaProxy>().FirstOrDefault(); }

        // A channel pay plugin's "pay" answers unpaid: the proxy it was made with hears onPayCancel(code).
        public void Call(string methodName, params object[] args)
        {
            if (methodName == "pay" && _proxy != null && args != null && args.Length > 0) _proxy.Invoke("onPayCancel", new[] { args[0] });
        }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public T GetStatic<T>(string fieldName) { return default(T); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }

        // Calls the method named methodName (public or not) whose parameter count matches args,
        // converting plain values (e.g. long to int) to the parameter types; returns its result.
        public virtual object Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            var method = GetType()
                .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null)
                throw new MissingMethodException(GetType().Name, methodName);
            var ps = method.GetParameters();
            var values = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                var t = ps[i].ParameterType;
                var a = args[i];
                values[i] = a == null || t.IsInstanceOfType(a) || !(a is IConvertible) ? a : Convert.ChangeType(a, t);
            }
            return method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, values, null);
        }
    }
}
