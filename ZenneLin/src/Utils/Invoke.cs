/*
 * Extension helpers that read, write or invoke members by name through reflection, non-public ones
 * included. Each lookup first searches the instance's runtime type. When that finds nothing, the
 * same lookup runs once on the immediate base type, which reaches private members declared there
 * that the first search does not return. Most helpers need a non-null instance and an existing
 * member. The flag overload of GetNotPublicPro and GetFieldNotPublicPro report a miss instead.
 */
using System;
using System.Reflection;

namespace ZenneLin.Utils {
    public static class Invoke {
        /// <summary>
        /// Returns the property value boxed as object. If neither type has the name, f is null and
        /// the GetValue call throws NullReferenceException, and a null instance throws at GetType.
        /// </summary>
        public static object GetNotPublicPro(this object instance, string varName) {
            Type t;
            t = instance.GetType();
            PropertyInfo f;
            f = t.GetProperty(varName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f == null) {
                f = t.BaseType.GetProperty(varName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }

            return f.GetValue(instance);
        }

        /// <summary>
        /// Uses the same lookup as the untyped overload, then casts the value to T. The cast throws
        /// InvalidCastException unless the boxed value really is a T, so an int property needs T =
        /// int, not long.
        /// </summary>
        public static T GetNotPublicPro<T>(this object instance, string varName) {
            Type t;
            t = instance.GetType();
            PropertyInfo f;
            f = t.GetProperty(varName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f == null) {
                f = t.BaseType.GetProperty(varName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }

            return (T)f.GetValue(instance);
        }

        /// <summary>
        /// Sets flag to false and returns null both for a null instance and for a name found on
        /// neither type. This lets callers tell a missing property from one whose value is null.
        /// </summary>
        public static object GetNotPublicPro(this object instance, string varName, ref bool flag) {
            flag = true;
            if (instance != null) {
                Type t;
                t = instance.GetType();
                PropertyInfo f;
                f = t.GetProperty(varName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f == null) {
                    f = t.BaseType.GetProperty(varName, BindingFlags.Instance | BindingFlags.Public |
                                                        BindingFlags.NonPublic);
                }

                if (f == null) {
                    flag = false;
                    return null;
                }

                return f.GetValue(instance);
            } else {
                flag = false;
                return null;
            }
        }

        /// <summary>
        /// Writes newVar, then returns the value the getter reports afterwards. Static properties
        /// match too, and SetValue ignores the instance for them.
        /// </summary>
        public static object SetNotPublicPro(this object instance, string varName, object newVar) {
            Type t;
            t = instance.GetType();
            PropertyInfo f;
            f = t.GetProperty(varName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            // A property found without a setter is replaced by the base type's declaration. If
            // that one has no setter either, SetValue throws ArgumentException.
            if (f == null || f.SetMethod == null) {
                f = t.BaseType.GetProperty(varName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            }

            f.SetValue(instance, newVar);
            return f.GetValue(instance);
        }

        public static object SetFieldNotPublicPro(this object instance, string varName, object newVar) {
            Type t;
            t = instance.GetType();
            FieldInfo f;
            f = t.GetField(varName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (f == null) {
                f = t.BaseType.GetField(varName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            }

            f.SetValue(instance, newVar);
            return f.GetValue(instance);
        }

        /// <summary>
        /// Returns boxed false instead of throwing when instance is null or no field matches, so a
        /// false result may also be a field that really holds false.
        /// </summary>
        public static object GetFieldNotPublicPro(this object instance, string varName) {
            if (instance == null) {
                return false;
            } else {
                Type t;
                t = instance.GetType();
                FieldInfo f;
                f = t.GetField(varName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f == null) {
                    f = t.BaseType.GetField(varName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                }

                if (f == null) {
                    return false;
                }

                return f.GetValue(instance);
            }
        }

        public static T GetFieldNotPublicPro<T>(this object instance, string varName) {
            Type t;
            t = instance.GetType();
            FieldInfo f;
            f = t.GetField(varName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f == null) {
                f = t.BaseType.GetField(varName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }

            return (T)f.GetValue(instance);
        }

        /// <summary>
        /// Returns the runtime type's public properties, inherited public ones included. The two
        /// attribute structs build their enumerators on this.
        /// </summary>
        public static PropertyInfo[] GetPublicAll(this object instance) {
            Type t;
            t = instance.GetType();
            PropertyInfo[] propertyInfo;
            propertyInfo = t.GetProperties();
            if (propertyInfo == null) {
                propertyInfo = t.BaseType.GetProperties();
            }

            return propertyInfo;
        }

        /// <summary>
        /// Only non-public instance methods match, and an exception thrown by the target arrives
        /// wrapped in TargetInvocationException.
        /// </summary>
        public static void InvokeNonPublicMethod(this object instance, string methodName, params object[] param) {
            Type t;
            t = instance.GetType();
            MethodInfo f;
            f = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic);
            if (f == null) {
                f = t.BaseType.GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic);
            }

            f.Invoke(instance, param);
        }

        public static object InvokeNonPublicMethodWithReturn(this object instance, string methodName,
                                                             params object[] param) {
            Type t;
            t = instance.GetType();
            MethodInfo f;
            // No parameter types are given, so a name with several overloads makes GetMethod throw
            // AmbiguousMatchException.
            f = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (f == null) {
                f = t.BaseType.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            }

            object obj;
            try {
                obj = f.Invoke(instance, param);
            }
            catch (TargetInvocationException ex) {
                throw ex.InnerException;
            }

            return obj;
        }
    }
}
