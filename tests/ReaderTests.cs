/*
 * Tests for the kinematics reader and the head axis list. Each test builds a small machine, either
 * from XML text or a loaded document or from the three-axis factory, and then checks one derived
 * result: the head orientation taken from the tool direction, the removal of repeated geometry
 * files, and an axis replaced by name. AssertPoint is also used by StandardMachineTests.
 */
namespace Veltelio.Postprocessor.Dom.Kinematics.Tests
{
    using System;
    using System.Linq;
    using System.Xml;
    using Veltelio.Postprocessor.Dom.Fundamental;
    using Xunit;

    public class ReaderTests
    {
        /// <summary>
        /// Rounds each coordinate to 9 decimals before comparing, so expected values must be given
        /// already rounded, as the square-root case below does.
        /// </summary>
        internal static void AssertPoint(double a_x, double a_y, double a_z, IPoint3D a_point)
        {
            Assert.Equal(new[] { a_x, a_y, a_z }, new[] { Math.Round(a_point.X, 9), Math.Round(a_point.Y, 9), Math.Round(a_point.Z, 9) });
        }

        /// <summary>
        /// Wraps the I/J/K attribute text in a minimal machine whose head attach point belongs to
        /// part "head", reads it, and returns the orientation the reader derives.
        /// </summary>
        private static IPoint3D ReadOrientation(string a_direction)
        {
            IKinematicsReader reader = new domKinematicsReader();
            return reader.ReadText("<machine><head_attach_point PART=\"head\" " + a_direction + "/><machine_part NAME=\"head\"/></machine>").Head.AttachPoint.Orientation;
        }

        [Fact]
        public void HeadOrientationIsDerivedFromTheToolDirection()
        {
            // A tool pointing straight up and a tool pointing straight down are both expected to
            // give orientation +X.
            foreach (string direction in new[] { "I=\"0\" J=\"0\" K=\"1\"", "I=\"0\" J=\"0\" K=\"-1\"" })
            {
                AssertPoint(1, 0, 0, ReadOrientation(direction));
            }

            // For tool direction (1,0,1) the expected orientation (√0.5, 0, −√0.5) has unit length
            // and is perpendicular to the tool: 1·√0.5 + 1·(−√0.5) = 0.
            AssertPoint(Math.Round(Math.Sqrt(0.5), 9), 0, -Math.Round(Math.Sqrt(0.5), 9), ReadOrientation("I=\"1\" J=\"0\" K=\"1\""));
        }

        [Fact]
        public void EachGeometryFileIsReadOnceAndListedOnce()
        {
            string part = "<machine_part><model_list><dmt_file><path FILE=\"{0}\"/><rgb R=\"1\" G=\"2\" B=\"3\"/></dmt_file></model_list></machine_part>";
            var doc = new XmlDocument();
            // a.dmt appears twice, both times under "geometry/". The expected lists keep only bare
            // file names, in order of first appearance, with the repeat dropped.
            doc.LoadXml("<machine xmlns=\"x-schema:PowermillMachineTool\">" + string.Format(part, "geometry/a.dmt") + string.Format(part, "b.dmt") + string.Format(part, "geometry/a.dmt") + "</machine>");

            domKinematics kinematics = new domKinematicsReader().Read(doc, false);

            Assert.Equal(new[] { "a.dmt", "b.dmt" }, kinematics.StaticElements.Select(a_element => a_element.FileName));
            Assert.Equal(new[] { "a.dmt", "b.dmt" }, kinematics.GeometryElements.Select(a_element => a_element.FileName));
        }

        [Fact]
        public void AxisReplacedByNameStandsAtTheOldPosition()
        {
            domKinematics kinematics = domKinematics.Create3Axis();
            var axis = new domAxisRotary("B");

            // The string indexer replaces the axis named Y where it stands instead of appending a
            // new one.
            kinematics.Head.Axes["Y"] = axis;

            Assert.Equal(new[] { "X", "B", "Z" }, Array.ConvertAll(new[] { 0, 1, 2 }, i => kinematics.Head.Axes[i].Name));
            Assert.Equal(1, axis.Position);
            Assert.Equal(3, kinematics.Head.Axes.Count);
        }
    }
}
