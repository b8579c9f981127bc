using System;
using System.Diagnostics;
using System.Reflection;
using System.ComponentModel;
using System.Reflection.Emit;
using System.Runtime;

namespace FendeZo.Utility
{
    public static class ReflectAs
    {
        /// <summary>
        /// Shared empty array tells GetConstructor to look for a parameterless constructor.
        /// </summary>
        static Type[] NOTYPES = { };

        public static T GetCustomAttribute<T>(Object o, bool inherit = false) where T : Attribute
        {
            if (o != null)
            {
                var attrs = o.GetType().GetCustomAttributes(typeof(T), inherit);
                if (attrs.Length > 0)
                {
                    // Only the first match is returned when the attribute allows multiple
                    // instances.
                    return attrs[0] as T;
                }
            }
            return default(T);
        }
        public static T GetAttribute<T>(MemberDescriptor md) where T : Attribute
        {
            var attrs = md.Attributes;
            if (attrs != null)
            {
                var n = attrs.Count;
                for (int i = 0; i < n; i++)
                {
                    T t;
                    // The first attribute assignable to T wins, so a derived attribute type also
                    // matches.
                    if ((t = attrs[i] as T) != null) return t;
                }
            }
            return default(T);
        }
        public static bool TryGetAttribute<T>(MemberDescriptor pd, out T attr) where T : Attribute
        {
            AttributeCollection col = pd.Attributes;
            if (col != null)
            {
                var n = col.Count;
                for (int i = 0; i < n; i++)
                    if ((attr = col[i] as T) != null) return true;
            }
            attr = null;
            return false;
        }
        public static object Activate(Type type)
        {
            // Public and non-public parameterless constructors both match, so types with private
            // constructors can still be created; returns null when none exists.
            var con = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, NOTYPES, null);
            if (con == null) return null;
            return con.Invoke((object[])null);
        }
        public static object Activate(Type type, Type[] paramTypes, params object[] args)
        {
            // Only non-public constructors are searched here, unlike the parameterless overload,
            // so a public constructor with matching parameters returns null.
            var con = type.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, paramTypes, null);
            if (con == null) return null;
            return con.Invoke(args);
        }
        public static object GetMethod(Type type, string name, params Type[] paramTypes)
        {
            // Only non-public instance methods are found; a public or static method of that name
            // returns null.
            return type.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic, null, paramTypes, null);
        }
        /// <summary>
        /// Accepts object so that the result of GetMethod can be passed straight back; anything
        /// that is not a MethodInfo yields null instead of throwing.
        /// </summary>
        public static object CallMethod(object methodInfo, object instance, params object[] args)
        {
            MethodInfo method = methodInfo as MethodInfo;
            if (method == null) return null;
            return method.Invoke(instance, args);
        }




        [TargetedPatchingOptOut("Performance critical to inline across NGen image boundaries")]
        public static object GetDefault(Type ownerType, string propertyName)
        {
            return GetDefault(ownerType.GetProperty(propertyName));
        }

        static object GetDefault(PropertyInfo property)
        {
            if (property == null)
            {
                return null;
            }

            // DefaultValueAsAttribute is checked first, so it takes precedence over
            // DefaultValueAttribute when a property carries both.
            var atts = property.GetCustomAttributes(typeof(DefaultValueAsAttribute), true);

            if (atts.Length > 0)
            {
                // The last attribute in the returned array is used when several are found, so with
                // inherit true the pick depends on reflection's ordering rather than on
                // declaration order.
                var attr = atts[atts.Length - 1] as DefaultValueAsAttribute;
                return attr.Value;
            }

            atts = property.GetCustomAttributes(typeof(DefaultValueAttribute), true);

            if (atts.Length > 0)
            {
                var attr = atts[atts.Length - 1] as DefaultValueAttribute;
                return attr.Value;
            }

            return null;
        }
        
        public static void InitDefaults(object owner)
        {
            // Only public properties are read; one without a setter still throws from SetValue if
            // it declares a non-null default.
            PropertyInfo[] props = owner.GetType().GetProperties();
            int n, i;
            for (n = props.Length, i = 0; i < n; ++i)
            {
                var pi = props[i];

                object defval = GetDefault(pi);
                // A null default leaves the property untouched, so a declared default of null is
                // never applied.
                if (defval != null)
                {
                    pi.SetValue(owner, defval, null);
                }
            }
        }

    }

    /// <summary>
    /// Helper struct for indices that represents character.  It inspect arrays where chars delimited by booundaries 
    /// having starting and ending positions. Designed to follow as indexer for parsing structured chracter representation like expressions, json or xml.
    /// </summary>
    public struct StrideCharAs
    {
        public char[] Chars;
        public int start, end;
        /// <summary>
        /// Create with array and boundary 
        /// </summary>
        /// <param name="s">array</param>
        /// <param name="start">starting position</param>
        /// <param name="end">ending position (end of array -1)</param>
        public StrideCharAs(char[] s, int start, int end)
        {
            this.Chars = s;
            this.start = start;
            this.end = end;
        }
        /// <summary>
        /// Check if char at given position is token.  Checks boundaries.
        /// </summary>
        /// <param name="i"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public bool Is(int i, char token)
        {
            // The bounds test comes before indexing, so positions outside the stride give false
            // rather than an exception.
            return i >= start && i < end && Chars[i] == token;
        }
        /// <summary>
        /// Check if token is at given position
        /// </summary>
        public bool Is(int i, int end, string token)
        {
            return StringAs.charsEqual(Chars, token, i, end);
        }

        /// <summary>
        /// Search for  given token ti to left of array  while it is not found.
        /// </summary>
        public bool ScanLeft(ref int i, string token)
        {
            i = StringAs.findLast(Chars, token, start, i);
            // The result is true only while the found position lies inside the stride; a miss
            // leaves i outside these bounds.
            return i >= start && i < end;
        }

        /// <summary>
        /// Search for token to right of array  while it is not found.
        /// </summary>
        public bool ScanRight(ref int i, string token)
        {
            i = StringAs.findNext(Chars, token, i, end);
            return i >= start && i < end;
        }

        /// <summary>
        /// Scan right from given position to first char that is token
        /// </summary>

        public bool ScanRight(ref int i, char token)
        {
            while (i < end && Chars[i] != token) ++i;
            // With i below start the loop still reads Chars from i, and the result is false even
            // if the token is found there.
            return i >= start && i < end;

        }

        /// <summary>
        /// Scan left from given position to first char that is NL
        /// </summary>
        public bool ScanLeftNL(ref int i)
        {
            // An i at or past end is left unchanged and reported as false; otherwise i stops on
            // the newline or at start - 1.
            if (i < end) 
            {
                while (i >= start && !StringAs.IsNL(Chars[i])) --i;
            }
            return i >= start && i < end;

        }


        /// <summary>
        /// Scan right to given postition to first  NL
        /// </summary>
        public bool ScanRightNL(ref int i)
        {
            while (i < end && !StringAs.IsNL(Chars[i])) ++i;
            return i >= start && i < end;
        }


        /// <summary>
        /// Is char at postition ws.
        /// </summary>
        public bool IsWS(int i)
        {
            return i >= start && i < end && StringAs.IsWS(Chars[i]);
        }

        /// <summary>
        /// Scan right to given postition to first ws or to given  token
        /// </summary>
        public bool ScanRightWS(ref int i, char token = (char)0)
        {
            // The default token is char zero, so by default only whitespace stops the scan.
            while (i < end)
            {
                var ch = Chars[i];
                if (StringAs.IsWS(ch) || ch == token) break;
                ++i;
            }
            // Returns false when the scan reaches end, with i left equal to end.
            return i >= start && i < end;
        }

        /// <summary>
        /// Scan right from given position past NL chars
        /// </summary>
        public bool ScanRightNLS(ref int i)
        {
            while (i < end && StringAs.IsNL(Chars[i])) ++i;
            return i >= start && i < end;
        }


        /// <summary>
        /// Scan right from given position past ws chars
        /// </summary>
        public bool ScanRightWSS(ref int i)
        {
            while (i < end)
            {
                if (!StringAs.IsWS(Chars[i])) break;
                ++i;
            }
            return i >= start && i < end;
        }


        /// <summary>
        /// Get stride boundaries as string
        /// </summary>
        public string GetStride()
        {
            // The end bound is exclusive: start 2 and end 5 give the three chars at 2, 3 and 4.
            return new string(Chars, start, end - start);
        }
        /// <summary>
        /// Get string using given boundary
        /// </summary>
        public string GetString(int start, int end)
        {
            // These parameters shadow the fields, so the bounds are not checked against the
            // stride.
            return new string(Chars, start, end - start);
        }
    }

    /// <summary>
    /// Event raised when a process has exited
    /// </summary>
    public sealed class ProcessExitedEventArgs : EventArgs
    {
        /// <summary>
        /// Process name
        /// </summary>
        string _ProcessName;
        internal string ProcessName { get { return _ProcessName; } private set { _ProcessName = value; } }
        /// <summary>
        /// Process exit code
        /// </summary>
        int _ExitCode;
        internal int ExitCode { get { return _ExitCode; } private set { _ExitCode = value; } }



        /// <summary>
        /// Construction is internal, so only this assembly raises these arguments.
        /// </summary>
        internal ProcessExitedEventArgs(int exitCode, string processName)
        {
            this.ExitCode = exitCode;
            this.ProcessName = processName;
        }
    }

}
