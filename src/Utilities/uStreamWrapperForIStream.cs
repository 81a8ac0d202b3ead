/*
 * Adapts a .NET Stream to the COM IStream interface. The constructor flags, not the stream's own
 * CanRead or CanWrite, decide which calls are allowed, and a refused call throws COMException with
 * STG_E_ACCESSDENIED. Read, Write, Seek, SetSize, Stat and Commit map onto the stream; the other
 * IStream methods throw NotSupportedException.
 */
namespace Veltelio.Postprocessor.Utilities
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;

    /// <summary>
    /// COM IStream over a .NET stream
    /// </summary>
    public class uStreamWrapperForIStream : IStream
    {
        private const int STG_E_ACCESSDENIED = unchecked((int)0x80030005);
        private const int STGTY_STREAM = 2;

        private readonly Stream m_stream;
        private readonly bool m_bCanRead;
        private readonly bool m_bCanWrite;

        public uStreamWrapperForIStream(Stream a_stream, bool a_bCanRead, bool a_bCanWrite)
        {
            this.m_stream = a_stream;
            this.m_bCanRead = a_bCanRead;
            this.m_bCanWrite = a_bCanWrite;
        }

        public void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            Demand(this.m_bCanRead, "The stream is not readable.");

            int read = 0;
            int n;
            // Loops because Stream.Read may return fewer bytes than asked, and stops at cb or at
            // end of stream; for example, cb 100 with 60 bytes left reports 60.
            while (read < cb && (n = this.m_stream.Read(pv, read, cb - read)) > 0)
            {
                read += n;
            }

            // IStream lets the caller pass a null count pointer, so nothing is written then.
            if (pcbRead != IntPtr.Zero)
            {
                Marshal.WriteInt32(pcbRead, read);
            }
        }

        public void Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            Demand(this.m_bCanWrite, "The stream is read-only.");

            // Stream.Write writes all bytes or throws, so reporting cb as written is exact.
            this.m_stream.Write(pv, 0, cb);
            if (pcbWritten != IntPtr.Zero)
            {
                Marshal.WriteInt32(pcbWritten, cb);
            }
        }

        public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            // The cast works because STREAM_SEEK_SET, CUR and END are 0, 1 and 2, the same values
            // as SeekOrigin Begin, Current and End.
            long position = this.m_stream.Seek(dlibMove, (SeekOrigin)dwOrigin);
            if (plibNewPosition != IntPtr.Zero)
            {
                Marshal.WriteInt64(plibNewPosition, position);
            }
        }

        public void Stat(out STATSTG pstatstg, int grfStatFlag)
        {
            // grfMode 2 is STGM_READWRITE and 0 is STGM_READ; grfStatFlag is ignored and the other
            // STATSTG fields stay default.
            pstatstg = new STATSTG { type = STGTY_STREAM, cbSize = this.m_stream.Length, grfMode = this.m_bCanWrite ? 2 : 0 };
        }

        public void SetSize(long libNewSize)
        {
            Demand(this.m_bCanWrite, "The stream is read-only.");

            this.m_stream.SetLength(libNewSize);
        }

        private static void Demand(bool a_bAllowed, string a_message)
        {
            if (!a_bAllowed)
            {
                throw new COMException(a_message, STG_E_ACCESSDENIED);
            }
        }

        public void Commit(int grfCommitFlags)
        {
            this.m_stream.Flush();
        }

        public void Clone(out IStream ppstm)
        {
            throw new NotSupportedException();
        }

        public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
        {
            throw new NotSupportedException();
        }

        public void LockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new NotSupportedException();
        }

        public void UnlockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new NotSupportedException();
        }

        public void Revert()
        {
            throw new NotSupportedException();
        }
    }
}
