// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass) and the Unity player's
// activity. There is no Java here: a Java class name finds the C# class of the same full name in the
// loaded assemblies, which is called by reflection.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected Type type;
        private object instance;

        protected AndroidJavaObject()
        {
        }

        public AndroidJavaObject(string className, params object[] args)
        {
            this.type = FindClass(className);
            this.instance = Activator.CreateInstance(this.type, Array.ConvertAll(args, Unwrap));
        }

        protected static Type FindClass(string className)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(className);
                if (type != null)
                {
                    return type;
                }
            }
            throw new Exception("java.lang.ClassNotFoundException: " + className);
        }

        private static object Unwrap(object arg)
        {
            AndroidJavaObject wrapped = arg as AndroidJavaObject;
            return wrapped == null ? arg : wrapped.instance;
        }

        private static T Wrap<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject { type = value.GetType(), instance = value };
            }
            return (T)value;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Wrap<T>(this.type.GetMethod(methodName).Invoke(this.instance, Array.ConvertAll(args, Unwrap)));
        }

        public void Call(string methodName, params object[] args)
        {
            this.type.GetMethod(methodName).Invoke(this.instance, Array.ConvertAll(args, Unwrap));
        }

        public T GetStatic<T>(string fieldName)
        {
            return Wrap<T>(this.type.GetField(fieldName).GetValue(null));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            this.type = FindClass(className);
        }
    }
}

namespace com.unity3d.player
{
    /// <summary>
    /// The Unity player's Java class; its activity is the context handed to Android helpers.
    /// </summary>
    public class UnityPlayer
    {
        public static object currentActivity = new object();
    }
}
