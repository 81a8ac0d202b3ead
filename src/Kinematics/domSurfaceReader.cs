/*
 * Reads triangulated surfaces from a binary stream. Read skips a zero-terminated header and reads
 * a 16-bit marker to pick the byte order. It then reads the float/double flag and the surface
 * count, skips two 32-bit fields and calls LoadSurface once per surface. Every multi-byte value
 * goes through a StreamNative, or through a StreamInverse that reverses the bytes when the marker
 * did not match natively. Counts are checked against the bytes left in the source stream before
 * any array is allocated, and a failed check throws the localized exception.
 */
using System;
using System.IO;
using Veltelio.Postprocessor.Dom.Fundamental;
using Veltelio.Postprocessor.Utilities;

namespace Veltelio.Postprocessor.Dom.Kinematics {
    public class domSurfaceReader {
        public domSurfaceReader() { }

        /// <summary>
        /// The same value both identifies the byte order at the start and closes every surface
        /// record.
        /// </summary>
        const UInt16 m_chunkMarker = 1000;
        private Stream m_source;
        public static UInt16 ByteOrderMarker {
            get { return m_chunkMarker; }
        }

        /// <summary>
        /// A path with the "PMPost:" prefix, or a file that does not exist, gives a null stream.
        /// The stream overload then returns null, and the using block accepts the null.
        /// </summary>
        public domSurface[] Read(string a_path) {
            using (Stream stream = GetStream(a_path)) {
                return Read(stream);
            }
        }

        /// <summary>
        /// Stores the stream in m_source so RemainingBytes can measure it. The stream must
        /// therefore support Length and Position.
        /// </summary>
        public domSurface[] Read(Stream a_stream) {
            if (null == a_stream) {
                return null;
            }
            bool bIsFloats = true;
            uint nSurfaces = 0;
            UInt16 nByteOrderMarker;
            StreamNative stream = new StreamNative(a_stream);
            m_source = a_stream;
            // Consumes bytes up to and including the first zero byte, or up to the end if there is
            // none. The marker is read from the byte after it.
            do {} while (a_stream.Position < a_stream.Length && a_stream.ReadByte()!=0);
            // Read in native order: on a little-endian host the bytes E8 03 give 1000 and the
            // reader stays native. The bytes 03 E8 give 59395, which switches to StreamInverse.
            nByteOrderMarker = LoadUInt16(stream);
            if (nByteOrderMarker != m_chunkMarker)
                stream = new StreamInverse(a_stream);
            // Only the value 1 selects 32-bit floats; any other value selects 64-bit doubles.
            bIsFloats = (1 == LoadUInt32(stream));
            nSurfaces = LoadUInt32(stream);
            
            // Both fields are read only to advance the stream; their values are not used.
            LoadUInt32(stream); //nOffset
            LoadUInt32(stream); // binary size
            // every surface holds at least three 32-bit counts and a 16-bit marker
            if (nSurfaces > RemainingBytes() / 14)
                throw new Veltelio.Postprocessor.Utilities.uExceptionLocalised("s97201001");
            // Example of the check above: with 100 bytes left, 100 / 14 = 7 in integer division,
            // so at most 7 surfaces are allowed and a count of 8 throws before this array is
            // allocated.
            domSurface[] surfaces = new domSurface[nSurfaces];
            for (int i = 0; i < nSurfaces; i++) {
                surfaces[i] = LoadSurface(stream, bIsFloats, m_chunkMarker);
            }
            return surfaces;
        }

        /// <summary>
        /// Clamped at zero, so a position past the end counts as nothing left instead of a negative
        /// number.
        /// </summary>
        private long RemainingBytes() {
            return Math.Max(0L, m_source.Length - m_source.Position);
        }

        /// <summary>
        /// Files are opened read-only. A null return is turned into a null result by Read(Stream).
        /// </summary>
        private Stream GetStream(string a_fileName) {
            if (!a_fileName.StartsWith("PMPost:") && File.Exists(a_fileName)) {
                return new FileStream(a_fileName, FileMode.Open, FileAccess.Read);
            } else
                return null;
        }


        /// <summary>
        /// Reads the normals flag, the vertex and triangle counts, the vertex data, the triangle
        /// indices and a closing marker, in that order.
        /// </summary>
        private domSurface LoadSurface(StreamNative a_stream, bool a_isFloats, UInt16 a_marker) {
            bool bHaveNormals = LoadUInt32(a_stream)!=0;
            UInt32 nVertices = LoadUInt32(a_stream);
            UInt32 nTriangles = LoadUInt32(a_stream);
            // Bytes per vertex: 4 or 8 per coordinate, times 3 for position only or 6 with
            // normals. Floats with normals give 4 * 6 = 24.
            ulong nVertexSize = (ulong)((a_isFloats ? 4 : 8) * (bHaveNormals ? 6 : 3));
            // The index width follows the vertex count: up to 65535 vertices use 16-bit indices,
            // and 65536 or more use 32-bit. The read loop below uses the same threshold.
            ulong nIndexSize = (nVertices < 65536) ? 2UL : 4UL;
            // Example: 10 float vertices without normals = 120 bytes, plus 4 triangles * 3 * 2 =
            // 24 bytes, plus 2 for the closing marker, gives 146. The sum uses ulong so that
            // 32-bit counts cannot overflow it.
            ulong nRequired = (ulong)nVertices * nVertexSize + (ulong)nTriangles * 3UL * nIndexSize + 2UL;
            // Checked before allocating, so a corrupt count fails here instead of trying to
            // allocate huge arrays.
            if (nRequired > (ulong)RemainingBytes())
                throw new Veltelio.Postprocessor.Utilities.uExceptionLocalised("s97201001");
            // The normals array is created only when the flag was nonzero; otherwise it stays null
            // and the two-argument domSurface constructor is used.
            domVector3D[] vertices = new domVector3D[nVertices];
            domVector3D[] normals = bHaveNormals ? new domVector3D[nVertices] : null;
            UInt32[] triangles = new UInt32[nTriangles * 3];
            if (a_isFloats) {
                if (bHaveNormals) {
                    for (int i = 0; i < nVertices; i++) {
                        vertices[i].X = LoadFloat(a_stream);
                        vertices[i].Y = LoadFloat(a_stream);
                        vertices[i].Z = LoadFloat(a_stream);
                        normals[i].X = LoadFloat(a_stream);
                        normals[i].Y = LoadFloat(a_stream);
                        normals[i].Z = LoadFloat(a_stream);
                    }
                } else {
                    for (int i = 0; i < nVertices; i++) {
                        vertices[i].X = LoadFloat(a_stream);
                        vertices[i].Y = LoadFloat(a_stream);
                        vertices[i].Z = LoadFloat(a_stream);
                    }
                }
            } else if (bHaveNormals) {
                for (int i = 0; i < nVertices; i++) {
                    vertices[i].X = LoadDouble(a_stream);
                    vertices[i].Y = LoadDouble(a_stream);
                    vertices[i].Z = LoadDouble(a_stream);
                    normals[i].X = LoadDouble(a_stream);
                    normals[i].Y = LoadDouble(a_stream);
                    normals[i].Z = LoadDouble(a_stream);
                }
            } else {
                for (int i = 0; i < nVertices; i++) {
                    vertices[i].X = LoadDouble(a_stream);
                    vertices[i].Y = LoadDouble(a_stream);
                    vertices[i].Z = LoadDouble(a_stream);
                }
            }
            // Must use the same 65536 threshold as nIndexSize above, or the byte count checked
            // there would not match what is read.
            if (nVertices < 65536) {
                for (int i = 0; i < nTriangles * 3; i++) {
                    triangles[i] = LoadUInt16(a_stream);
                }
            } else {
                for (int i = 0; i < nTriangles * 3; i++) {
                    triangles[i] = LoadUInt32(a_stream);
                }
            }
            // The closing marker is read through the same byte-order reader as the data, so it
            // must equal 1000 in the file's own order.
            if (LoadUInt16(a_stream) != a_marker) 
                throw new Veltelio.Postprocessor.Utilities.uExceptionLocalised("s97201001");
            return (bHaveNormals) ? new domSurface(vertices, normals, triangles)
                : new domSurface(vertices, triangles);
        }

        /// <summary>
        /// BitConverter decodes in host byte order. Reading through StreamInverse reverses the
        /// bytes first, which handles files written in the other order.
        /// </summary>
        protected static UInt32 LoadUInt32(StreamNative a_stream) {
            Byte[] buffer = new Byte[4];
            a_stream.Read(buffer, 4);
            return BitConverter.ToUInt32(buffer, 0);
        }

        protected static UInt16 LoadUInt16(StreamNative a_stream) {
            Byte[] buffer = new Byte[2];
            a_stream.Read(buffer, 2);
            return BitConverter.ToUInt16(buffer, 0);
        }

        protected static float LoadFloat(StreamNative a_stream) {
            Byte[] buffer = new Byte[4];
            a_stream.Read(buffer, 4);
            return BitConverter.ToSingle(buffer, 0);
        }

        protected static float LoadDouble(StreamNative a_stream) {
            Byte[] buffer = new Byte[8];
            a_stream.Read(buffer, 8);
            return (float) BitConverter.ToDouble(buffer, 0);
        }

        /// <summary>
        /// Reads exact byte counts from the wrapped stream in the file's order, with no reordering.
        /// </summary>
        protected class StreamNative:IDisposable {
            private readonly Stream m_stream;

            public StreamNative(Stream a_stream) {
                m_stream = a_stream;
            }

            /// <summary>
            /// A read that returns fewer bytes than requested throws, so truncated data raises an
            /// error instead of leaving zeros in the buffer.
            /// </summary>
            public virtual void Read(Byte[] a_buffer, int a_count) {
                if (m_stream.Read(a_buffer, 0, a_count) != a_count) 
                    throw new Exception("Stream finished.");
            }
#region IDisposable Members
            /// <summary>
            /// Disposes the wrapped stream itself, not just this reader.
            /// </summary>
            public void Dispose() {
                m_stream.Dispose();
            }
#endregion
        }

        /// <summary>
        /// Reverses the bytes of each value after reading it, turning the other byte order into
        /// host order.
        /// </summary>
        protected class StreamInverse : StreamNative {
            public StreamInverse(Stream a_stream) : base(a_stream) { }

            /// <summary>
            /// Swaps the ends toward the middle over a_count / 2 pairs; for 4 bytes,
            /// [0]&lt;-&gt;[3] and [1]&lt;-&gt;[2]. The whole buffer is reversed, so each call must
            /// read exactly one value, which is how every Load helper uses it.
            /// </summary>
            public override void Read(byte[] a_buffer, int a_count) {
                base.Read(a_buffer, a_count);
                for (int i = 0; i < a_count / 2; i++) {
                    Byte bTemp = a_buffer[i];
                    a_buffer[i] = a_buffer[a_count - 1 - i];
                    a_buffer[a_count - 1 - i] = bTemp;
                }
            }
        }


    }
}
