// Stand-in for the Unity engine (UnityEngine): Unity's bridge to Java on Android (AndroidJavaObject,
// AndroidJavaClass, AndroidJavaProxy, AndroidJNI, AndroidJavaRunnable). There is no device here: each
// call is logged and returns the default value, except that a Java object comes back as another
// stand-in object (so calls can go on through it) and runOnUiThread runs its runnable at once. The
// host plays the Java side calling back a proxy (say, the user picking a date) with Invoke.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        protected readonly string javaName;

        public AndroidJavaObject(string className, params object[] args)
        {
            javaName = className;
            Debug.Log("Android: new " + className + "(" + Describe(args) + ")");
            foreach (AndroidJavaProxy proxy in args.OfType<AndroidJavaProxy>())
                AndroidJavaProxy.lastHanded = proxy;
        }

        // An object the stand-in hands back or a class: no Java object is made, so nothing is logged.
        protected AndroidJavaObject(string javaName, bool existing)
        {
            this.javaName = javaName;
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("Android: " + javaName + "." + methodName + "(" + Describe(args) + ")");
            if (methodName == "runOnUiThread" && args.Length == 1 && args[0] is AndroidJavaRunnable runnable)
                runnable();
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Debug.Log("Android: " + javaName + "." + methodName + "(" + Describe(args) + ")");
            return Result<T>(javaName + "." + methodName + "()");
        }

        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("Android: " + javaName + "." + fieldName);
            return Result<T>(javaName + "." + fieldName);
        }

        static T Result<T>(string javaName)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(javaName, true);
            return default(T);
        }

        static string Describe(object[] args)
        {
            return string.Join(", ", args.Select(a => a is AndroidJavaObject o ? o.javaName : a is Delegate ? "runnable" : a is AndroidJavaProxy p ? p.javaInterface : Convert.ToString(a)));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
        }
    }

    /// <summary>A C# object standing for a Java interface; Java calls it back by method name.</summary>
    public class AndroidJavaProxy
    {
        /// <summary>Host-facing: the last proxy handed to a new Java object, for the host to call back.</summary>
        public static AndroidJavaProxy lastHanded;

        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = javaInterface;
        }

        /// <summary>Host-facing: Java calling the interface method; runs the C# method of that name.</summary>
        public void Invoke(string methodName, params object[] args)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, args);
        }
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread()
        {
            Debug.Log("Android: AttachCurrentThread()");
            return 0;
        }
    }
}
