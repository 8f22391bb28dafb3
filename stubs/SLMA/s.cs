// Stand-in for the SLMA modding library: SLMA.s, field access by name (private fields included).
using System;
using System.Reflection;

namespace SLMA
{
    public static class s
    {
        /// <summary>Reads the field `name` declared on T or one of its base types.</summary>
        public static object GetField<T>(T obj, string name)
        {
            return Find(typeof(T), obj, name).GetValue(obj);
        }

        public static void SetField<T>(T obj, string name, object value)
        {
            Find(typeof(T), obj, name).SetValue(obj, value);
        }

        private static FieldInfo Find(Type type, object obj, string name)
        {
            if (type == typeof(object) && obj != null) type = obj.GetType();
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            throw new MissingFieldException(type.FullName, name);
        }
    }
}
