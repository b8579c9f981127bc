/*
 * Static helpers for the program's install folders, embedded bitmaps, reflection and byte records.
 * The paths are found by walking up from the executing assembly's folder, and bitmap loading
 * returns null on any failure. FindRecord walks a chain of length-prefixed records looking for one
 * with a given type and key. The reflection helpers read non-public instance fields and give null
 * or default(T) when the type or field can't be found.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace FendeZo.Utility
{
    public static class UtilityAs
    {
        /// <summary>
        /// Static fields are set in textual order and each path is built from the one above, so
        /// moving a declaration ahead of the one it uses would make it read a null.
        /// </summary>
        internal static readonly string AssemblyDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        public static readonly string InstallAppPath = Path.GetDirectoryName(AssemblyDirectory);

        public static readonly string InstallPath = Path.GetDirectoryName(InstallAppPath);

        public static readonly string InstallResourcePath = Path.Combine(InstallAppPath, "Resources");

        [System.Runtime.TargetedPatchingOptOut("Performance critical to inline across NGen image boundaries")]
        public static AssemblyName GetInstallAssemblyName(string assemblyFileName)
        {
            return AssemblyName.GetAssemblyName(Path.Combine(AssemblyDirectory, assemblyFileName));
        }

        [System.Runtime.TargetedPatchingOptOut("Performance critical to inline across NGen image boundaries")]
        public static Bitmap GetResourceBitmap(Type type, string resourceName)
        {
            try
            {
                // Any exception while opening or decoding the resource is swallowed and null is
                // returned.
                return new Bitmap(type.Assembly.GetManifestResourceStream(resourceName));
            }
            catch { }
            return null;
        }

        internal static int FindRecord(byte[] bytes, uint Big4, uint type, out int size)
        {
            // Both keys move to the high 16 bits with the low 16 bits all set, so type 0x12 is
            // compared as 0x0012FFFF and only stored words of that form match.
            Big4 = Big4 << 16 | ushort.MaxValue;
            type = type << 16 | ushort.MaxValue;

            int len = 0;
            // Each record begins with two 32-bit values, size and len, and the next one starts
            // size+len bytes further on.
            for (int index = 0, length = bytes.Length; index < length; index += size + len)
            {
                size = ConvertAs.Int32(bytes, index);
                var offset = index + 4;
                len = ConvertAs.Int32(bytes, offset);
                // A record that does not move the index on, such as trailing zero padding, ends
                // the search.
                if (size + len <= 0)
                    break;

                if (len >= 8)
                {
                    offset += 4;
                    // The type word is read at index+8 and the key at index+12; a match returns
                    // the offset past the len bytes with size left at this record's size, and
                    // since len is at least 8 that is never 0, so 0 can mean not found.
                    if (type == ConvertAs.ReadUInt32(bytes, offset) && Big4 == ConvertAs.ReadUInt32(bytes, offset += 4))
                        return index + len;
                }
            }
            size = 0;
            return 0;
        }

        internal static FieldInfo GetPrivateFieldFromTypeName(string typeName, string name)
        {
            // Type.GetType returns null for a name it can't resolve, and GetPrivateField passes
            // that back as null.
            return GetPrivateField(Type.GetType(typeName), name);
        }

        public static FieldInfo GetPrivateField(Type type, string name)
        {
            if (type == null)
                return null;

            // Only non-public instance fields declared on this type are found, not private fields
            // of its base classes.
            return type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
        }

        internal static T GetPrivateValue<T>(string typeName, string fieldName, object target)
        {
            if (typeName == null)
                return default(T);

            var field = GetPrivateFieldFromTypeName(typeName, fieldName);
            if (field == null)
                return default(T);

            // A missing type or field gives default(T), but a field whose value isn't a T makes
            // the cast throw.
            return (T)field.GetValue(target);
        }

        internal static T GetPrivateValue<T>(Type type, string fieldName, object target)
        {
            if (type == null)
                return default(T);

            var field = GetPrivateField(type, fieldName);
            if (field == null)
                return default(T);

            return (T)field.GetValue(target);
        }

        internal static T[] ToTypedArray<T>(ICollection collection)
        {
            if (collection == null)
                return null;

            // An empty collection gives null just like a null one, so callers never get a
            // zero-length array.
            if (collection.Count == 0)
                return null;

            var array = new T[collection.Count];
            collection.CopyTo(array, 0);

            return array;
        }
    }
}
