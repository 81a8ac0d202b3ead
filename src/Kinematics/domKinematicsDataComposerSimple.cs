/*
 * Three IKinematicsDataComposer sinks for the MTD XML document and the DMT streams a builder
 * produces. One discards everything, one keeps in-memory copies of the DMT streams by id, and one
 * writes the XML to a path and each DMT into a folder named after that path.
 */
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace Veltelio.Postprocessor.Dom.Kinematics
{
	class domKinematicsDataComposerNull : IKinematicsDataComposer
	{
		public void SetMtd(XmlDocument a_value)
		{
		}

		public void SetDmt(string a_sId, Stream a_value)
		{
		}

		public void Dispose()
		{
		}
	}

	/// <summary>
	/// Keeps the DMT data in memory under the names that the MTD data gives them.
	/// </summary>
	class domKinematicsDataComposerMemory : IKinematicsDataComposer
	{
		public Dictionary<string, MemoryStream> Dmts { get; } = new Dictionary<string, MemoryStream>();

		public void SetMtd(XmlDocument a_value)
		{
		}

		public void SetDmt(string a_sId, Stream a_value)
		{
			// The copy starts from the source's beginning whatever its position was. The copy is
			// left positioned at its end, so readers must rewind it. A repeated id replaces the
			// earlier stream.
			MemoryStream stream = new MemoryStream();
			a_value.Position = 0;
			a_value.CopyTo(stream);
			Dmts[a_sId] = stream;
		}

		public void Dispose()
		{
		}
	}

	class domKinematicsDataComposerSimple : IKinematicsDataComposer
	{
		private string m_path = string.Empty;
		public domKinematicsDataComposerSimple(string a_path)
		{
			m_path = a_path;
		}

		public void SetMtd(XmlDocument a_value)
		{
			string folder = Path.GetDirectoryName(m_path);
			
			if (!string.IsNullOrWhiteSpace(folder))
			{
				if (!Directory.Exists(folder))
					Directory.CreateDirectory(folder);
			}
			a_value.Save(m_path);
		}

		public void SetDmt(string a_sId, Stream a_value)
		{
			// For example, m_path out/machine.mtd gives the folder out/machine/, and id
			// sub/part.dmt is written there as part.dmt, since only the file name of the id is
			// used.
			string folder = Path.Combine(Path.GetDirectoryName(m_path), Path.GetFileNameWithoutExtension(m_path)) + Path.DirectorySeparatorChar;

			if (!string.IsNullOrWhiteSpace(folder))
			{
				if (!Directory.Exists(folder))
					Directory.CreateDirectory(folder);

				// The source position is restored after reading, so the caller can keep using the
				// stream.
				long originalPosition = a_value.Position;
				a_value.Position = 0;

				byte[] data = new byte[a_value.Length];
				a_value.Read(data, 0, (int)a_value.Length);
				a_value.Position = originalPosition;

				File.WriteAllBytes(folder + Path.GetFileName(a_sId), data);
			}
		}

		public void Dispose()
		{
		}
	}
}
