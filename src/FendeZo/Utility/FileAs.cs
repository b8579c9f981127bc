using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace FendeZo.Utility
{
    /// <summary>
    /// A pool of char buffers for the parsers, and the Win32 file calls behind FileReadStreamAs.
    /// </summary>
    public static class FileAs
    {
        static readonly Stack<char[]> buffers = new Stack<char[]>();

        public static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        /// <summary>
        /// Leaves buffer as it is when it holds count chars; otherwise replaces it with a pooled or
        /// new buffer of at least count chars.
        /// </summary>
        public static void EnsureBuffer(int count, ref char[] buffer)
        {
            if (buffer != null && buffer.Length >= count) return;
            lock (buffers)
            {
                while (buffers.Count > 0)
                {
                    var pooled = buffers.Pop();
                    if (pooled.Length >= count) { buffer = pooled; return; }
                }
            }
            buffer = new char[Math.Max(count, 4096)];
        }

        public static void ReleaseBuffer(char[] buffer)
        {
            if (buffer == null) return;
            lock (buffers) buffers.Push(buffer);
        }

        /// <summary>
        /// Drops the pooled buffers so the collector can take them.
        /// </summary>
        public static void GCBuffers()
        {
            lock (buffers) buffers.Clear();
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool GetFileSizeEx(IntPtr hFile, out long lpFileSize);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool SetFilePointerEx(IntPtr hFile, long liDistanceToMove, out long lpNewFilePointer, int dwMoveMethod);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern unsafe bool ReadFile(IntPtr hFile, byte* lpBuffer, int nNumberOfBytesToRead, out int lpNumberOfBytesRead, IntPtr lpOverlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr hObject);

        public static long GetFileLength(IntPtr handle)
        {
            long length;
            if (!GetFileSizeEx(handle, out length))
                throw new IOException(null, Marshal.GetLastWin32Error());
            return length;
        }

        /// <summary>
        /// SeekOrigin's values are those of FILE_BEGIN, FILE_CURRENT and FILE_END.
        /// </summary>
        public static long SeekFile(IntPtr handle, long offset, SeekOrigin origin)
        {
            long position;
            if (!SetFilePointerEx(handle, offset, out position, (int)origin))
                throw new IOException(null, Marshal.GetLastWin32Error());
            return position;
        }

        /// <summary>
        /// Returns the bytes read, or -1 with the Win32 error code.
        /// </summary>
        public static unsafe int ReadFile(IntPtr handle, byte[] bytes, int offset, int count, out int error)
        {
            error = 0;
            int read;
            fixed (byte* p = bytes)
            {
                if (ReadFile(handle, p + offset, count, out read, IntPtr.Zero))
                    return read;
            }
            error = Marshal.GetLastWin32Error();
            return -1;
        }

        public static void ReadNotSupported()
        {
            throw new NotSupportedException("The stream does not support reading.");
        }

        public static void SeekNotSupported()
        {
            throw new NotSupportedException("The stream does not support seeking.");
        }
    }

    /// <summary>
    /// Default that ReflectAs applies ahead of a DefaultValueAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public sealed class DefaultValueAsAttribute : Attribute
    {
        public DefaultValueAsAttribute(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }

    /// <summary>
    /// The editor process that IRuntimeEditorLocator.TryGetEditorProcess hands out.
    /// </summary>
    public class ProcessProvider
    {
    }
}
