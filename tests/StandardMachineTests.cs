/*
 * Checks the standard machine factory against the standard solver's checker. Each standard
 * eMtdType must give the expected head and table axes. Those axes must survive a write to MtdData
 * and a read back through domKinematicsReader, and the machine must pass
 * IsAppropriateForStandardSolver. Free must give an empty chain, while None and External must
 * throw. Each listed single change to a standard machine must make the checker refuse it. The Axis
 * and Names helpers accept both linear and rotary axes, so the same checks run on built and read
 * models.
 */
namespace Veltelio.Postprocessor.Dom.Kinematics.Tests
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using Veltelio.Postprocessor.Dom.Fundamental;
    using Xunit;

    public class StandardMachineTests
    {
        /// <summary>
        /// Name and direction of a model or COM axis.
        /// </summary>
        internal static (string, IPoint3D) Axis(object a_axis)
        {
            // Any object that is not IAxisRO is cast to IAxisRotaryRO, so an object of neither
            // type throws InvalidCastException.
            return a_axis is IAxisRO linear ? (linear.Name, linear.Direction) : (((IAxisRotaryRO)a_axis).Name, ((IAxisRotaryRO)a_axis).Direction);
        }

        internal static string Names(IKinematicsElementArrayListRO a_axes)
        {
            // Joins the axis names in list order. For example, the head of a four-axis head
            // machine gives "XYZA".
            return string.Concat(Enumerable.Range(0, a_axes.Count).Select(i => Axis(a_axes.Get(i)).Item1));
        }

        [Theory]
        [InlineData(eMtdType.Mtd3Axis, "XYZ", "")]
        [InlineData(eMtdType.Mtd4AxisHead, "XYZA", "")]
        [InlineData(eMtdType.Mtd4AxisTable, "XYZ", "A")]
        [InlineData(eMtdType.Mtd5AxisHeadHead, "XYZAB", "")]
        [InlineData(eMtdType.Mtd5AxisTableHead, "XYZB", "A")]
        [InlineData(eMtdType.Mtd5AxisTableTable, "XYZ", "AC")]
        public void StandardMachineHasItsAxesWritesThemAndSuitsTheStandardSolver(eMtdType a_type, string a_head, string a_table)
        {
            domKinematics kinematics = domKinematics.CreateDefaultKinematics(a_type);

            Assert.Equal(a_type, kinematics.MtdType);
            Assert.Equal(a_type + ".mtd", kinematics.MtdPath);
            Assert.Equal(a_head, Names(kinematics.Head.Axes));
            Assert.Equal(a_table, Names(kinematics.Table.Axes));
            Assert.True(kinematics.IsAppropriateForStandardSolver());

            // Reads the written MTD text back, so the axis checks below cover both the built model
            // and the parsed one.
            IKinematicsRO read = ((IKinematicsReader)new domKinematicsReader()).ReadText(kinematics.MtdData);
            Assert.Equal(a_head, Names(read.Head.Axes));
            Assert.Equal(a_table, Names(read.Table.Axes));
            foreach (IKinematicsElementArrayListRO axes in new[] { kinematics.Head.Axes, kinematics.Table.Axes, read.Head.Axes, read.Table.Axes })
            {
                for (int i = 0; i < axes.Count; i++)
                {
                    var (name, direction) = Axis(axes.Get(i));
                    // Taking the index mod 3 maps X and A to 0, Y and B to 1, and Z and C to 2.
                    // For example, "B" sits at index 4, and 4 % 3 = 1, so B is expected along
                    // (0,1,0).
                    int index = "XYZABC".IndexOf(name) % 3;
                    ReaderTests.AssertPoint(index == 0 ? 1 : 0, index == 1 ? 1 : 0, index == 2 ? 1 : 0, direction);
                    // X, Y and Z must be linear axes and every other name rotary.
                    Assert.NotEqual("XYZ".Contains(name), axes.Get(i) is IAxisRotaryRO);
                }
            }

            // After reading, the tool must point along +Z with orientation +X, and the table
            // attach point must sit at the origin.
            ReaderTests.AssertPoint(0, 0, 1, read.Head.AttachPoint.Direction);
            ReaderTests.AssertPoint(1, 0, 0, read.Head.AttachPoint.Orientation);
            ReaderTests.AssertPoint(0, 0, 0, read.Table.AttachPoint.Origin);
        }

        [Fact]
        public void FreeMachineIsEmptyAndOtherTypesAreRefused()
        {
            domKinematics free = domKinematics.CreateDefaultKinematics(eMtdType.Free);

            Assert.Equal(eMtdType.Free, free.MtdType);
            Assert.Empty(free.AxisChain);
            Assert.False(free.IsAppropriateForStandardSolver());
            // Only real machine types are accepted. None and External both throw
            // InvalidEnumArgumentException.
            Assert.Throws<InvalidEnumArgumentException>(() => domKinematics.CreateDefaultKinematics(eMtdType.None));
            Assert.Throws<InvalidEnumArgumentException>(() => domKinematics.CreateDefaultKinematics(eMtdType.External));
        }

        [Fact]
        public void EachCheckerRuleRefusesTheStandardSolver()
        {
            // Each case gives a rule name, the standard machine to start from, and one change that
            // on its own must make the checker refuse the machine.
            var cases = new (string, eMtdType, Action<domKinematics>)[]
            {
                ("zero axis direction", eMtdType.Mtd4AxisTable, k => k.GetAxisByName("A").Direction = new Point3D(0, 0, 0)),
                ("zero tool direction", eMtdType.Mtd3Axis, k => k.Head.AttachPoint.Direction = new Point3D(0, 0, 0)),
                ("two linear axes", eMtdType.Mtd3Axis, k => k.Head.Axes.RemoveAt(2)),
                ("non-orthogonal linear axes", eMtdType.Mtd3Axis, k => k.GetAxisByName("Y").Direction = new Point3D(1, 1, 0)),
                ("left-handed linear axes", eMtdType.Mtd3Axis, k => k.GetAxisByName("Y").Direction = new Point3D(0, -1, 0)),
                ("table Z counts reversed", eMtdType.Mtd3Axis, k => k.GetAxisByName("Z").MachinePartType = eMachinePartType.Table),
                ("limit leaves out home", eMtdType.Mtd3Axis, k => { var x = k.GetAxisByName("X"); x.IsUnlimited = false; x.MinValue = 10; x.MaxValue = 20; }),
                ("zero orientation", eMtdType.Mtd3Axis, k => k.Head.AttachPoint.Orientation = new Point3D(0, 0, 0)),
                ("non-orthogonal orientation", eMtdType.Mtd3Axis, k => k.Head.AttachPoint.Orientation = new Point3D(1, 0, 1)),
                ("rotary after one linear axis", eMtdType.Mtd4AxisHead, k => { var a = k.Head.Axes[3]; k.Head.Axes.RemoveAt(3); k.Head.Axes.Insert(1, a); }),
                ("rotary after two linear axes", eMtdType.Mtd4AxisHead, k => { var a = k.Head.Axes[3]; k.Head.Axes.RemoveAt(3); k.Head.Axes.Insert(2, a); }),
                ("head rotary collinear with the tool", eMtdType.Mtd4AxisHead, k => k.GetAxisByName("A").Direction = new Point3D(0, 0, -1)),
                ("collinear rotary axes", eMtdType.Mtd5AxisTableHead, k => k.GetAxisByName("B").Direction = new Point3D(-1, 0, 0)),
            };

            foreach (var (name, type, change) in cases)
            {
                // A fresh machine is built for each case, so changes never add up. The rule name
                // is passed as the failure message.
                domKinematics kinematics = domKinematics.CreateDefaultKinematics(type);
                change(kinematics);
                Assert.False(kinematics.IsAppropriateForStandardSolver(), name);
            }

            // This is the counterpart of "table Z counts reversed". A table Z axis along +Z is
            // refused, but the same axis pointing along −Z is accepted.
            domKinematics reversedTableZ = domKinematics.Create3Axis();
            reversedTableZ.GetAxisByName("Z").MachinePartType = eMachinePartType.Table;
            reversedTableZ.GetAxisByName("Z").Direction = new Point3D(0, 0, -1);
            Assert.True(reversedTableZ.IsAppropriateForStandardSolver());
        }
    }
}
