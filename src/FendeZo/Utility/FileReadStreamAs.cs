/*
 * Wraps a native file handle as a read-only, seekable Stream, doing all input through FileAs.
 * ReadByte serves bytes from a 1024-byte buffer that it refills at the tracked handle offset,
 * while Read skips the buffer and reads straight from the handle. m_Pos follows the handle, and a
 * nonzero m_bufferIndex marks pending buffered bytes, so Position, Seek and Read work out the
 * logical position from the buffer start. Seeking or a Read drops the buffer, and Dispose closes
 * the handle and turns off reading and seeking.
 */
using System;
using System.IO;

namespace FendeZo.Utility
{
    public sealed class FileReadStreamAs : Stream
    {
        /// <summary>
        /// Size of the byte buffer filled for ReadByte; Read never uses it.
        /// </summary>
        private const int m_bufferSize = 1024;

        private bool m_CanRead;
        private bool m_CanSeek;
        /// <summary>
        /// Native handle this stream owns; Dispose closes it and replaces it with
        /// FileAs.INVALID_HANDLE_VALUE.
        /// </summary>
        private IntPtr m_FileHandle;
        /// <summary>
        /// File offset of the handle as tracked here: each native read adds the bytes read and each
        /// seek stores the returned offset, so after a buffer fill it points past the buffered
        /// bytes rather than at the logical position.
        /// </summary>
        private long m_Pos;
        /// <summary>
        /// Cached length where zero means not yet queried, so an empty file is queried again on
        /// every Length call.
        /// </summary>
        private long m_Len;
        /// <summary>
        /// File offset that m_buffer[0] was read from.
        /// </summary>
        private long m_bufferPosition;
        /// <summary>
        /// The index of the next unread byte in m_buffer. Zero means no buffered bytes are pending.
        /// </summary>
        private long m_bufferIndex;
        /// <summary>
        /// Count of valid bytes in m_buffer from the last fill, at most m_bufferSize.
        /// </summary>
        private long m_bufferLimit;
        private byte[] m_buffer;

        public override bool CanRead
        {
            get
            {
                return m_CanRead;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return m_CanSeek;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }

        public override bool CanTimeout
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Takes over the handle, which Dispose later closes.
        /// </summary>
        [System.Runtime.TargetedPatchingOptOut("Performance critical to inline across NGen image boundaries")]
        internal FileReadStreamAs(IntPtr handle)
        {
            this.m_FileHandle = handle;
            this.m_CanRead = true;
            this.m_CanSeek = true;
        }

        public override long Length
        {
            get
            {
                if (m_Len == 0L)
                    m_Len = FileAs.GetFileLength(this.m_FileHandle);

                return m_Len;
            }
        }

        public override long Position
        {
            get
            {
                // While buffered bytes are pending the handle is ahead, so the logical position is
                // counted from the buffer start.
                if (m_bufferIndex != 0L)
                    return m_bufferPosition + m_bufferIndex;

                return m_Pos;
            }
            set
            {
                if (m_CanSeek)
                {
                    // Setting the position drops the buffer, so the next ReadByte refills from the
                    // new offset.
                    m_Pos = FileAs.SeekFile(this.m_FileHandle, value, SeekOrigin.Begin);
                    m_bufferIndex = 0L;
                }
            }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            if (m_CanSeek)
            {
                // The handle is past the whole buffer, so a relative offset is taken back by the
                // bytes still pending to count from the logical position.
                if (origin == SeekOrigin.Current && m_bufferIndex != 0L)
                    offset -= m_bufferLimit - m_bufferIndex;
                // Example: after a 1024-byte fill from offset 0 with index 10, Seek(5, Current)
                // passes 5 - 1014 = -1009, and the handle moves from 1024 to 15.
                m_Pos = FileAs.SeekFile(this.m_FileHandle, offset, origin);
                m_bufferIndex = 0L;
                return m_Pos;
            }
            // After Dispose the handle is not moved and the logical position is returned.
            if (m_bufferIndex != 0L)
                return m_bufferPosition + m_bufferIndex;

            return m_Pos;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (offset < 0 || count < 0)
                throw new ArgumentOutOfRangeException("offset");

            if (buffer == null)
                throw new ArgumentNullException("buffer");

            if (buffer.Length < offset + count)
                throw new ArgumentException("InvalidOffLen");

            if (!m_CanRead)
                FileAs.ReadNotSupported();

            if (!m_CanSeek)
                FileAs.SeekNotSupported();

            // Read skips the buffer, so the handle is first moved back to the logical position,
            // which also drops the pending buffered bytes.
            if (m_bufferIndex != 0L)
                Seek(m_bufferPosition + m_bufferIndex, SeekOrigin.Begin);

            return ReadNative(buffer, offset, count);
        }

        public override int ReadByte()
        {
            if (m_bufferIndex == 0L)
            {
                if (!ReadBuffer())
                    return -1;
            }

            var buffer = m_buffer;
            var index = m_bufferIndex++;
            var value = buffer[index];

            // Taking the last buffered byte drops the index back to zero so the next call refills.
            if (m_bufferIndex == m_bufferLimit)
                m_bufferIndex = 0L;

            return value;
        }

        private bool ReadBuffer()
        {
            if (!m_CanRead)
                FileAs.ReadNotSupported();

            // End of file is found by comparing the tracked handle offset with Length before any
            // read.
            if (m_Pos >= Length)
                return false;

            if (this.m_buffer == null)
                this.m_buffer = new byte[m_bufferSize];

            m_bufferPosition = m_Pos;
            m_bufferIndex = 0L;
            // Near the end of the file fewer than m_bufferSize bytes come back, and that count
            // becomes the limit ReadByte stops at.
            m_bufferLimit = ReadNative(this.m_buffer, 0, m_bufferSize);
            return true;
        }

        internal int ReadNative(byte[] bytes, int offset, int count)
        {
            int error = 0;

            int read = FileAs.ReadFile(this.m_FileHandle, bytes, offset, count, out error);

            // FileAs.ReadFile reports failure as -1 with an error code: code 87 becomes an
            // ArgumentException and any code other than the end-of-file one becomes an IOException
            // carrying it.
            if (read == -1)
            {
                // ignoring the error value in case of ERROR_HANDLE_EOF 109(0x6d)
                if (error == 109)
                { read = 0; }
                else if (error == 87)
                { throw new ArgumentException("handle"); }
                else
                { throw new IOException(null, error); }
            }

            // Keeping m_Pos in step here lets Position, Seek and ReadBuffer work without asking
            // the handle.
            this.m_Pos += read;
            return read;
        }

        public override void Flush()
        {
            // nothing to do
        }

        public override void SetLength(long value)
        {
            // cant set length on readonly file
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // cant write on readonly file
        }

        protected override void Dispose(bool disposing)
        {
            // Resetting the handle after closing keeps a second Dispose from closing it again.
            if (this.m_FileHandle != FileAs.INVALID_HANDLE_VALUE)
            {
                FileAs.CloseHandle(this.m_FileHandle);
                this.m_FileHandle = FileAs.INVALID_HANDLE_VALUE;
            }

            // With the flags cleared, later reads go to FileAs.ReadNotSupported, and Seek and the
            // Position setter leave the handle alone.
            this.m_CanRead = false;
            this.m_CanSeek = false;
            base.Dispose(disposing);
        }
    }
}
