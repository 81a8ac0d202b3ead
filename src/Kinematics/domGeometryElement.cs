/*
 * Holds one machine component's triangle mesh as an array of surfaces, together with a file name
 * and a display color, and writes the mesh out as a binary DMT stream. Setting Surfaces rebuilds
 * the bounding box from every surface's vertices, and the BoundingBox getter refills an empty box
 * lazily. Save(path) creates any missing folder and then calls Save(stream), which writes a header
 * with totals followed by each surface's vertices, optional normals and indices. Accept hands the
 * element to a kinematics visitor, and Clone copies the name, the color and the surface array.
 */
using Veltelio.Postprocessor.Dom.Fundamental;
using System;
using System.Drawing;
using System.IO;
using System.Text;

namespace Veltelio.Postprocessor.Dom.Kinematics
{
	public class domGeometryElement : domArrayElement<domGeometryElementList, IKinematicsVisitor>, IGeometryElementRO
	{
		/// <summary>
		/// Backing array for Surfaces, which BoundingBox also reads directly. Null means there is
		/// no mesh, and then Save(path) writes nothing.
		/// </summary>
		private domSurface[] m_surfaces;
		/// <summary>
		/// Written as the file version word of the DMT header.
		/// </summary>
		private const int USE_FLOAT = 1;

		public domGeometryElement(string a_fileName, Color a_color)
		{
			FileName = a_fileName;
			Color = a_color;
			// This goes through the getter. With no surfaces yet, the getter returns the box
			// unchanged and Init only resets it.
			BoundingBox.Init();
		}

		private string m_fileName = string.Empty;
		public string FileName
		{
			get { return m_fileName; }
			internal set { m_fileName = value; }
		}

		private Color m_color = Color.White;
		public Color Color
		{
			get { return m_color; }
			internal set { m_color = value; }
		}

		public override void Accept(IKinematicsVisitor a_visitor)
		{
			a_visitor.VisitGeometryElement(this);
		}

		public override object Clone()
		{
			domGeometryElement element = base.Clone<domGeometryElement>();

			element.FileName = FileName;
			element.Color = Color;
			if (Surfaces != null)
			{
				// Array.Clone is shallow, so the copy holds the same domSurface objects. Assigning
				// through the setter rebuilds the clone's own bounding box.
				element.Surfaces = Surfaces.Clone() as domSurface[];
			}
			return element;
		}

		public override eContext Context => eContext.MACHINE_COMPONENT;

		private domBoundingBox m_boundingBox = new domBoundingBox();
		public domBoundingBox BoundingBox
		{
			get
			{
				// The box is refilled only while it is empty, so after the Surfaces setter has
				// filled it this loop normally does not run.
				if (m_surfaces != null && m_boundingBox.IsEmpty) {
					for (int i = 0; i < m_surfaces.Length; i++) {
						m_boundingBox.Extend(m_surfaces[i].Vertexes);
					}
				}
				return m_boundingBox;
			}
		}

		public domSurface[] Surfaces
		{
			get {
				return m_surfaces;
			}
			set
			{
				m_surfaces = value;
				// Init runs before extending so a new surface set never keeps bounds from the
				// previous one. Null leaves the box reset.
				m_boundingBox.Init();
				if (m_surfaces == null)
					return;
				foreach (domSurface s in m_surfaces) {
					m_boundingBox.Extend(s.Vertexes);
				}
			}
		}

		public void Save(string a_path)
		{
			// With no surfaces, no file is created at all, not even an empty one.
			if (Surfaces == null)
				return;

			string dir = System.IO.Path.GetDirectoryName(a_path);
			if (!string.IsNullOrEmpty(dir) && !System.IO.Directory.Exists(dir)) {
				System.IO.Directory.CreateDirectory(dir);
			}
			// File.Create truncates any existing file at this path.
			using (System.IO.FileStream stream = System.IO.File.Create(a_path)) {
				Save(stream);
			}
		}

		/// <summary>
		/// Surfaces must be non-null here. Layout: title bytes, a zero byte, the 2-byte marker, a
		/// 4-byte version, then the surface count, vertex total and triangle total, followed by one
		/// block per surface.
		/// </summary>
		public void Save(Stream a_stream)
		{
			string stitle = "DMT Triangles saved by Autodesk Manufacturing Post Processor Utility in MM";
			char[] title = stitle.ToCharArray();
			// Writes one byte per character: the first byte BitConverter yields for that char.
			for (int i = 0; i < title.Length; i++) {
				a_stream.Write(BitConverter.GetBytes(title[i]), 0, 1);
			}
			a_stream.WriteByte(0);
			a_stream.Write(BitConverter.GetBytes(domSurfaceReader.ByteOrderMarker), 0, 2);
			uint fileVersion = USE_FLOAT;
			a_stream.Write(BitConverter.GetBytes(fileVersion), 0, 4);
			uint nSur = (uint)Surfaces.Length;
			a_stream.Write(BitConverter.GetBytes(nSur), 0, 4);
			uint nVert = 0;
			uint nTr = 0;
			for (int i = 0; i < Surfaces.Length; i++) {
				nVert += (uint)Surfaces[i].Vertexes.Length;
				// Three indices make one triangle, so 36 indices count as 12 triangles.
				nTr += (uint)Surfaces[i].Indexes.Length / 3;
			}
			a_stream.Write(BitConverter.GetBytes(nVert), 0, 4);
			a_stream.Write(BitConverter.GetBytes(nTr), 0, 4);
			foreach (domSurface s in Surfaces) {
				// A smoothed surface carries one normal per vertex, so its Normals must be at
				// least as long as its Vertexes.
				uint typ = (uint)(s.IsSmoothed ? 1 : 0);
				uint nTr1 = (uint)(s.Indexes.Length / 3);
				a_stream.Write(BitConverter.GetBytes(typ), 0, 4);
				a_stream.Write(BitConverter.GetBytes(s.Vertexes.Length), 0, 4);
				a_stream.Write(BitConverter.GetBytes(nTr1), 0, 4);
				if (s.IsSmoothed) {
					for (int j = 0; j < s.Vertexes.Length; j++) {
						a_stream.Write(BitConverter.GetBytes(s.Vertexes[j].X), 0, 4);
						a_stream.Write(BitConverter.GetBytes(s.Vertexes[j].Y), 0, 4);
						a_stream.Write(BitConverter.GetBytes(s.Vertexes[j].Z), 0, 4);
						a_stream.Write(BitConverter.GetBytes(s.Normals[j].X), 0, 4);
						a_stream.Write(BitConverter.GetBytes(s.Normals[j].Y), 0, 4);
						a_stream.Write(BitConverter.GetBytes(s.Normals[j].Z), 0, 4);
					}
				}
				else {
					for (int j = 0; j < s.Vertexes.Length; j++) {
						a_stream.Write(BitConverter.GetBytes(s.Vertexes[j].X), 0, 4);
						a_stream.Write(BitConverter.GetBytes(s.Vertexes[j].Y), 0, 4);
						a_stream.Write(BitConverter.GetBytes(s.Vertexes[j].Z), 0, 4);
					}
				}
				// Index width follows each surface's own vertex count: 1000 vertices give 2-byte
				// indices, 70000 give 4-byte indices. A reader must apply the same rule.
				int cnt = (s.Vertexes.Length < 65536) ? 2 : 4;
				for (int j = 0; j < s.Indexes.Length; j++) {
					a_stream.Write(BitConverter.GetBytes(s.Indexes[j]), 0, cnt);
				}
				// Each surface block ends with the marker again.
				a_stream.Write(BitConverter.GetBytes(domSurfaceReader.ByteOrderMarker), 0, 2);
			}
		}

		private void SaveHeader(Stream a_stream)
		{
			string stitle = "DMT Triangles saved by Autodesk Manufacturing Post Processor Utility in MM";
			char[] title = stitle.ToCharArray();
			for (int i = 0; i < title.Length; i++) {
				a_stream.Write(BitConverter.GetBytes(title[i]), 0, 1);
			}
			a_stream.WriteByte(0);
			WriteShort(domSurfaceReader.ByteOrderMarker, a_stream);
			WriteInt(USE_FLOAT, a_stream);
			WriteInt(TotalSurfaces, a_stream);
			WriteInt(TotalVertexes, a_stream);
			WriteInt(TotalTriangles, a_stream);
		}

		private uint TotalSurfaces
		{
			get
			{
				return (uint)Surfaces.Length;
			}
		}

		private uint TotalVertexes
		{
			get
			{
				uint n = 0;
				for (int i = 0; i < Surfaces.Length; i++) {
					n += (uint)Surfaces[i].Vertexes.Length;
				}
				return n;
			}
		}

		private uint TotalTriangles
		{
			get
			{
				uint n = 0;
				for (int i = 0; i < Surfaces.Length; i++) {
					n += (uint)Surfaces[i].Indexes.Length / 3;
				}
				return n;
			}
		}

		private void WriteInt(uint a_value, Stream a_stream)
		{
			a_stream.Write(BitConverter.GetBytes(a_value), 0, 4);
		}

		private void WriteShort(uint a_value, Stream a_stream)
		{
			// Keeps only the low 16 bits of the value.
			ushort n = (ushort)a_value;
			a_stream.Write(BitConverter.GetBytes(n), 0, 2);
		}

		private void WriteFloat(float a_value, Stream a_stream)
		{
			a_stream.Write(BitConverter.GetBytes(a_value), 0, 4);
		}
	}
}
