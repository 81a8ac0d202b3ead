/*
 * Checks loading and saving of machine files with their DMT geometry, working in a temporary
 * folder per test instance that Dispose deletes. SamplePath finds the example machine by climbing
 * up from the build output. TwoPartMachine copies it into the temporary folder with a second
 * static part whose DMT file has the same file name, so that name clashes can be tested in saved
 * and handed-out geometry. Tests read the sample, save a built or loaded machine and read it back,
 * hand geometry out as COM streams, fail on a damaged DMT, and round-trip DMT data, including the
 * opposite byte order.
 */
namespace Veltelio.Postprocessor.Dom.Kinematics.Tests
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices.ComTypes;
    using System.Xml;
    using Veltelio.Postprocessor.Dom.Fundamental;
    using Veltelio.Postprocessor.Utilities;
    using Xunit;

    public class MachineFileTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own folder; Dispose
        /// removes it with everything saved into it.
        /// </summary>
        private readonly string m_directory = Directory.CreateTempSubdirectory("kinematics").FullName;

        public void Dispose()
        {
            Directory.Delete(m_directory, true);
        }

        /// <summary>
        /// The example's sample machine, found from the test's folder upwards.
        /// </summary>
        internal static string SamplePath
        {
            get
            {
                var directory = new DirectoryInfo(AppContext.BaseDirectory);
                // Climbs one parent per step until examples/MachineInfo/sample.mtd exists below
                // the folder; if no ancestor has it, Parent becomes null and the next FullName
                // throws a NullReferenceException.
                while (!File.Exists(Path.Combine(directory.FullName, "examples", "MachineInfo", "sample.mtd")))
                {
                    directory = directory.Parent;
                }

                return Path.Combine(directory.FullName, "examples", "MachineInfo", "sample.mtd");
            }
        }

        internal static domVector3D V(float a_x, float a_y, float a_z)
        {
            return new domVector3D { X = a_x, Y = a_y, Z = a_z };
        }

        private static domGeometryElement Triangle(string a_fileName, bool a_withNormals)
        {
            // Vertices (0,0,0), (10,0,0) and (0,20,-5) give a bounding box from (0,0,-5) to
            // (10,20,0). Without normals, Normals stays null and the surface counts as not
            // smoothed.
            var vertexes = new[] { V(0, 0, 0), V(10, 0, 0), V(0, 20, -5) };
            var normals = a_withNormals ? new[] { V(0, 0, 1), V(0, 0, 1), V(0, 1, 0) } : null;
            return new domGeometryElement(a_fileName, Color.Red) { Surfaces = new[] { new domSurface(vertexes, normals, new uint[] { 0, 1, 2 }) } };
        }

        /// <summary>
        /// Compares surfaces by content: array equality checks length and each element, domVector3D
        /// as a struct compares by field values, and null normals only match null.
        /// </summary>
        private static void AssertSameSurfaces(domSurface[] a_expected, domSurface[] a_actual)
        {
            Assert.Equal(a_expected.Length, a_actual.Length);
            for (int i = 0; i < a_expected.Length; i++)
            {
                Assert.Equal(a_expected[i].Vertexes, a_actual[i].Vertexes);
                Assert.Equal(a_expected[i].Normals, a_actual[i].Normals);
                Assert.Equal(a_expected[i].Indexes, a_actual[i].Indexes);
            }
        }

        /// <summary>
        /// The sample with a second static part whose DMT file has the same name in another folder.
        /// </summary>
        private string TwoPartMachine()
        {
            string path = Path.Combine(m_directory, "sample.mtd");
            // Inserts a second dmt_file entry before the closing model_list tag, pointing at
            // other\base.dmt with colour 1, 2, 3, so both static parts have a file called
            // base.dmt.
            File.WriteAllText(path, File.ReadAllText(SamplePath).Replace("</model_list>", "<dmt_file><path FILE=\"other\\base.dmt\"/><rgb R=\"1\" G=\"2\" B=\"3\"/></dmt_file></model_list>"));
            Directory.CreateDirectory(Path.Combine(m_directory, "sample"));
            // The sample's base.dmt is copied beside the new MTD so its relative path still
            // resolves. The other folder is never created here, so Save is expected to create it.
            File.Copy(Path.Combine(Path.GetDirectoryName(SamplePath), "sample", "base.dmt"), Path.Combine(m_directory, "sample", "base.dmt"));
            Triangle("base.dmt", true).Save(Path.Combine(m_directory, "other", "base.dmt"));
            return path;
        }

        [Fact]
        public void SampleLoadsWithAxesValuesAttachPointsAndSurfaces()
        {
            domKinematics kinematics = domKinematics.CreateExternalKinematics(new domNotificationManager(), SamplePath);

            // The chain order is expected to be C, A, X, Y, Z.
            Assert.Equal("CAXYZ", string.Concat(kinematics.AxisChain.Select(a_axis => a_axis.Name)));
            Assert.Equal(new[] { 10.0, 0, -400, 400 }, new[] { kinematics.GetAxisByName("X").InitValue, kinematics.GetAxisByName("X").Home, kinematics.GetAxisByName("X").MinValue, kinematics.GetAxisByName("X").MaxValue });
            Assert.Equal(new[] { -120, 30.0 }, new[] { kinematics.GetAxisByName("A").MinValue, kinematics.GetAxisByName("A").MaxValue });
            Assert.True(kinematics.GetAxisByName("C").IsUnlimited);
            Assert.Equal(200, kinematics.GetAxisByName("Z").Home);
            ReaderTests.AssertPoint(0, 0, 80, kinematics.GetRotaryAxisByName("A").Origin);
            ReaderTests.AssertPoint(0, 0, 80, kinematics.Table.AttachPoint.Origin);
            ReaderTests.AssertPoint(0, 0, 500, kinematics.Head.AttachPoint.Origin);
            // The MTD holds sample\base.dmt with a backslash, as the Replace below shows, but the
            // element's name comes back with a forward slash.
            Assert.Equal("sample/base.dmt", kinematics.StaticElements.Single().FileName);
            Assert.Equal(Color.FromArgb(128, 128, 160), kinematics.StaticElements[0].Color);
            Assert.Equal(5, kinematics.StaticElements[0].Surfaces.Single().Vertexes.Length);
            string pmPost = Path.Combine(m_directory, "pmpost.mtd");
            // The path is rewritten to an absolute one with a PMPost: prefix; the reader is
            // expected to drop the prefix and load the same five-vertex surface.
            File.WriteAllText(pmPost, File.ReadAllText(SamplePath).Replace("sample\\base.dmt", "PMPost:" + Path.Combine(Path.GetDirectoryName(SamplePath), "sample", "base.dmt")));
            Assert.Equal(5, new domKinematicsReader().ReadFile(pmPost).StaticElements.Single().Surfaces.Single().Vertexes.Length);

            // Reading a bare file name must resolve against the current directory, which is
            // process-wide state, so finally always puts the previous one back.
            string current = Directory.GetCurrentDirectory();
            try
            {
                Directory.SetCurrentDirectory(Path.GetDirectoryName(SamplePath));
                Assert.NotNull(new domKinematicsReader().ReadFile("sample.mtd").StaticElements.Single().Surfaces);
            }
            finally
            {
                Directory.SetCurrentDirectory(current);
            }
        }

        [Fact]
        public void StandardMachineSavesAndReloadsWithItsGeometry()
        {
            domKinematics kinematics = domKinematics.Create3Axis();
            kinematics.StaticElements.Add(Triangle("base.dmt", false));
            // The Y axis part gets a smoothed triangle whose name carries the PMPost: prefix,
            // while the static part has none.
            kinematics.GetAxisByName("Y").GeometryElements.Add(Triangle("PMPost:carriage.dmt", true));
            string path = Path.Combine(m_directory, "machine.mtd");

            kinematics.Save(path);
            domKinematics read = new domKinematicsReader().ReadFile(path);

            // Saving writes the DMT files into a folder named after the MTD, here machine, with
            // the prefix dropped, so the static part comes back as machine/base.dmt.
            Assert.True(File.Exists(Path.Combine(m_directory, "machine", "carriage.dmt")));
            Assert.Equal("machine/base.dmt", read.StaticElements.Single().FileName);
            AssertSameSurfaces(kinematics.StaticElements[0].Surfaces, read.StaticElements[0].Surfaces);
            AssertSameSurfaces(kinematics.GetAxisByName("Y").GeometryElements[0].Surfaces, read.GetAxisByName("Y").GeometryElements.Single().Surfaces);
            Assert.Empty(read.GetAxisByName("X").GeometryElements);
            Assert.Empty(read.GetAxisByName("Z").GeometryElements);
        }

        [Fact]
        public void ExternalMachineSavesAndReloadsWithANewLimitAndItsGeometry()
        {
            domKinematics kinematics = domKinematics.CreateExternalKinematics(new domNotificationManager(), SamplePath);
            // Edits cover a limit, a priority, the unlimited flag, an init value and the head
            // origin. Untouched values must survive the save too, such as A's minimum -120, X's
            // init 10 and Z's home 200.
            kinematics.GetAxisByName("A").MaxValue = 45;
            kinematics.GetAxisByName("A").Priority = eAxisPriority.AUTO;
            kinematics.GetAxisByName("Y").IsUnlimited = true;
            kinematics.GetAxisByName("Z").InitValue = 0;
            kinematics.Head.AttachPoint.Origin = new Point3D(0, 0, 450);
            string path = Path.Combine(m_directory, "copy.mtd");

            kinematics.Save(path);
            domKinematics read = domKinematics.CreateExternalKinematics(new domNotificationManager(), path);

            Assert.Equal(45, read.GetAxisByName("A").MaxValue);
            Assert.Equal(-120, read.GetAxisByName("A").MinValue);
            Assert.Equal(10, read.GetAxisByName("X").InitValue);
            Assert.Equal(eAxisPriority.AUTO, read.GetAxisByName("A").Priority);
            Assert.True(read.GetAxisByName("Y").IsUnlimited);
            Assert.Equal((0, 200), (read.GetAxisByName("Z").InitValue, read.GetAxisByName("Z").Home));
            ReaderTests.AssertPoint(0, 0, 450, read.Head.AttachPoint.Origin);
            // The geometry follows the new MTD name: copy.mtd gets copy/base.dmt.
            Assert.Equal("copy/base.dmt", read.StaticElements.Single().FileName);
            AssertSameSurfaces(kinematics.StaticElements[0].Surfaces, read.StaticElements[0].Surfaces);

            // Saving the reloaded machine into a folder that does not exist yet must also work and
            // leave its geometry readable.
            read.Save(Path.Combine(m_directory, "again", "copy.mtd"));
            Assert.NotNull(new domKinematicsReader().ReadFile(Path.Combine(m_directory, "again", "copy.mtd")).StaticElements.Single().Surfaces);
        }

        [Fact]
        public void ExternalMachineKeepsItsGeometryThroughMtdDataAndEverySave()
        {
            domKinematics kinematics = domKinematics.CreateExternalKinematics(new domNotificationManager(), TwoPartMachine());

            // With two parts both called base.dmt, MtdData is expected to name the second
            // geometry/base0.dmt to keep them apart.
            Assert.Contains("geometry/base0.dmt", kinematics.MtdData);
            // Saving into two different new folders checks that after each save both static parts
            // read back with their own surfaces, in the same order.
            foreach (string path in new[] { Path.Combine(m_directory, "a", "x.mtd"), Path.Combine(m_directory, "b", "y.mtd") })
            {
                kinematics.Save(path);
                domKinematics read = new domKinematicsReader().ReadFile(path);

                Assert.Equal(2, read.StaticElements.Count);
                AssertSameSurfaces(kinematics.StaticElements[0].Surfaces, read.StaticElements[0].Surfaces);
                AssertSameSurfaces(kinematics.StaticElements[1].Surfaces, read.StaticElements[1].Surfaces);
            }
        }

        [Fact]
        public void GeometryElementIsHandedOutAsItsDmtBytesUnderItsFileOrMtdDataName()
        {
            string path = TwoPartMachine();
            // The same file is read twice: as a domKinematics for the reference surfaces, and
            // through the interface for the COM view that hands out geometry.
            domKinematics kinematics = new domKinematicsReader().ReadFile(path);
            IKinematicsRO machine = ((IKinematicsReader)new domKinematicsReader()).ReadFile(path);
            var mtd = new XmlDocument();
            mtd.LoadXml(machine.MtdData);
            // Collects each FILE attribute of a path element, whatever its namespace, in document
            // order.
            var files = mtd.SelectNodes("//*[local-name()='path']/@FILE").Cast<XmlNode>().Select(a_file => a_file.Value).ToList();

            Assert.Equal(new[] { "geometry/base.dmt", "geometry/base0.dmt" }, files);
            // Each geometry must be reachable by its MtdData name and by its file name relative to
            // the MTD; the second part's other name keeps its source folder under geometry/.
            foreach ((string name, int index) in new[] { (files[0], 0), (files[1], 1), ("sample/base.dmt", 0), ("geometry/other/base.dmt", 1) })
            {
                // The element comes back as a COM IStream: Stat gives the byte count in cbSize,
                // and one Read fills the buffer, whose bytes are parsed as DMT and compared with
                // the loaded part.
                var stream = (IStream)machine.GetGeometryElement(name);
                stream.Stat(out STATSTG stat, 0);
                var bytes = new byte[stat.cbSize];
                stream.Read(bytes, bytes.Length, IntPtr.Zero);
                AssertSameSurfaces(kinematics.StaticElements[index].Surfaces, new domSurfaceReader().Read(new MemoryStream(bytes)));
            }

            // A name that matches no geometry throws FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => machine.GetGeometryElement("sample/missing.dmt"));
        }

        [Fact]
        public void DamagedDmtFailsTheLoadNamingTheFile()
        {
            string path = Path.Combine(m_directory, "sample.mtd");
            File.Copy(SamplePath, path);
            Directory.CreateDirectory(Path.Combine(m_directory, "sample"));
            byte[] dmt = File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(SamplePath), "sample", "base.dmt"));
            // The copied base.dmt is cut short by its last 8 bytes; loading must then fail with a
            // uException, whose message appends the path in brackets.
            File.WriteAllBytes(Path.Combine(m_directory, "sample", "base.dmt"), dmt.Take(dmt.Length - 8).ToArray());

            var error = Assert.Throws<uException>(() => new domKinematicsReader().ReadFile(path));

            Assert.Contains("sample/base.dmt", error.Message);
        }

        [Fact]
        public void DmtRoundTripKeepsSurfacesWithAndWithoutNormals()
        {
            var element = Triangle("part.dmt", true);
            // Two surfaces, one smoothed and one not, go into one stream; rewinding lets the
            // reader start at the beginning.
            element.Surfaces = element.Surfaces.Concat(Triangle("part.dmt", false).Surfaces).ToArray();
            var stream = new MemoryStream();

            element.Save(stream);
            stream.Position = 0;

            AssertSameSurfaces(element.Surfaces, new domSurfaceReader().Read(stream));
            Assert.Equal(new[] { V(0, 0, -5), V(10, 20, 0) }, new[] { element.BoundingBox.Min, element.BoundingBox.Max });

            // the same triangle without normals, written with the opposite byte order
            var inverse = new MemoryStream();
            inverse.WriteByte(0);
            // A zero byte comes first, then the marker, seven uint values, nine float coordinates,
            // and ushort indexes followed by a closing marker. Reversing each value's bytes makes
            // every multi-byte value appear in the other byte order, and the reader must still
            // return the same triangle.
            foreach (byte[] value in new[] { BitConverter.GetBytes(domSurfaceReader.ByteOrderMarker) }
                .Concat(new uint[] { 1, 1, 0, 0, 0, 3, 1 }.Select(BitConverter.GetBytes))
                .Concat(new float[] { 0, 0, 0, 10, 0, 0, 0, 20, -5 }.Select(BitConverter.GetBytes))
                .Concat(new ushort[] { 0, 1, 2, domSurfaceReader.ByteOrderMarker }.Select(BitConverter.GetBytes)))
            {
                inverse.Write(value.Reverse().ToArray());
            }
            inverse.Position = 0;
            AssertSameSurfaces(Triangle("part.dmt", false).Surfaces, new domSurfaceReader().Read(inverse));
        }
    }
}
