// Stand-in for the SLMA modding library: SLMA.s, field access by name (private fields included).
using System;
using System.Reflection;

#pragma warning disable CS8981 // the library's class name is lower-case
namespace SLMA
{
    public static class s
    {
        /// <summary>Reads the field `name` of obj, declared on its type or one of its base types.</summary>
        public static object GetField<T>(T obj, string name)
        {
            return Find(obj, typeof(T), name).GetValue(obj);
        }

        public static void SetField<T>(T obj, string name, object value)
        {
            Find(obj, typeof(T), name).SetValue(obj, value);
        }

        private static FieldInfo Find(object obj, Type declared, string name)
        {
            Type type = obj != null ? obj.GetType() : declared;
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            throw new MissingFieldException(type.FullName, name);
        }
    }
}
