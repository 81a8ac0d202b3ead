/*
 * Checks the machine read through the interface-typed reader and the editing API of domKinematics.
 * It covers the COM wrappers the reader returns, axis lookup by name and kind, cloning, localised
 * axis names and letters, priority text, and how an edit travels to a notification manager. Most
 * tests load the sample machine found by MachineFileTests.SamplePath, and the expected numbers are
 * that file's values.
 */
namespace Veltelio.Postprocessor.Dom.Kinematics.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using Veltelio.Postprocessor.Dom.Fundamental;
    using Xunit;

    public class ComViewAndEditingTests
    {
        [Fact]
        public void ComViewShowsTheReadMachine()
        {
            // Calling through IKinematicsReader matters here: the class's own ReadFile yields a
            // domKinematics, as the other tests use it, while this interface call is expected to
            // yield the COM wrapper.
            IKinematicsReader reader = new domKinematicsReader();
            IKinematicsRO machine = reader.ReadFile(MachineFileTests.SamplePath);

            Assert.IsType<domKinematicsComWrapper>(machine);
            ReaderTests.AssertPoint(0, 0, 500, machine.Head.AttachPoint.Origin);
            ReaderTests.AssertPoint(0, 0, 1, machine.Head.AttachPoint.Direction);
            ReaderTests.AssertPoint(1, 0, 0, machine.Head.AttachPoint.Orientation);
            ReaderTests.AssertPoint(0, 0, 80, machine.Table.AttachPoint.Origin);
            Assert.Equal("XYZ", StandardMachineTests.Names(machine.Head.Axes));
            var x = Assert.IsType<domAxisLinearComWrapper>(machine.Head.Axes.Get(0));
            // Assert.Equal on arrays compares element by element, so init 10, min -400 and max 400
            // must all match, in this order.
            Assert.Equal(new[] { 10, -400, 400.0 }, new[] { x.InitValue, x.MinValue, x.MaxValue });
            Assert.Equal(eMachinePartType.Head, x.MachinePartType);
            var a = Assert.IsType<domAxisRotaryComWrapper>(machine.Table.Axes.Get(0));
            Assert.Equal(("A", eAxisType.Rotary, eAxisPriority.HIGH, 30.0), (a.Name, a.Type, a.Priority, a.MaxValue));
            ReaderTests.AssertPoint(0, 0, 80, a.Origin);
            Assert.True(machine.IsAppropriateForStandardSolver());
            Assert.False(machine.BypassLinearAxisOvertravelChecks);
            Assert.Contains("ADDRESS=\"C\"", machine.MtdData);
            Assert.NotNull(machine.GetGeometryElement("sample/base.dmt"));

            // The same checker is reused on purpose: a machine with only a head part sets its flag
            // false, and visiting the sample afterwards must set it back to true, so each Accept
            // is expected to work out the flag again rather than only clear it.
            var checker = new domKinematicsChecker();
            reader.ReadText("<machine><machine_part NAME=\"head\"/></machine>").Accept(checker);
            Assert.False(checker.isKinematicsAppropriateForStandardSolver);
            machine.Accept(checker);
            Assert.True(checker.isKinematicsAppropriateForStandardSolver);

            // The builder gets an empty string and null, is fed the bare domKinematics read from
            // the sample's text, and its XML document must still hold the C axis address.
            var builder = new domMTDBuilderInternal(string.Empty, null);
            reader.ReadText(File.ReadAllText(MachineFileTests.SamplePath)).Accept(builder);
            Assert.Contains("ADDRESS=\"C\"", builder.Document.OuterXml);

            // Wrapping a kinematics built straight from a file path must report the External MTD
            // type and keep that exact path.
            IKinematicsRO external = new domKinematicsComWrapper(domKinematics.CreateExternalKinematics(new domNotificationManager(), MachineFileTests.SamplePath));
            Assert.Equal((eMtdType.External, MachineFileTests.SamplePath), (external.MtdType, external.MtdPath));
        }

        [Fact]
        public void AxesAreFoundByNameAndKind()
        {
            // Lookups by kind return null for a name of the other kind instead of throwing, and a
            // name absent from the machine gives null too.
            domKinematics kinematics = domKinematics.Create5AxisTableHead();

            Assert.Equal(eMachinePartType.Table, kinematics.GetAxisByName("A").MachinePartType);
            Assert.Equal(eMachinePartType.Head, kinematics.GetAxisByName("B").MachinePartType);
            Assert.Null(kinematics.GetAxisByName("C"));
            Assert.Equal("X", kinematics.GetLinearAxisByName("X").Name);
            Assert.Null(kinematics.GetLinearAxisByName("A"));
            Assert.Equal("A", kinematics.GetRotaryAxisByName("A").Name);
            Assert.Null(kinematics.GetRotaryAxisByName("X"));
        }

        [Fact]
        public void CloneIsIndependentOfTheOriginal()
        {
            // A plain member-wise copy would share the axis, attach point and list objects, so
            // each edit below goes to the clone only, and the original must keep init 10, origin
            // (0,0,500), one static element and an empty A geometry list.
            domKinematics original = domKinematics.CreateExternalKinematics(new domNotificationManager(), MachineFileTests.SamplePath);
            var clone = (domKinematics)original.Clone();

            clone.GetAxisByName("X").InitValue = 99;
            clone.Head.AttachPoint.Origin = new Point3D(1, 2, 3);
            clone.StaticElements.Add(new domGeometryElement("extra.dmt", Color.Blue));
            clone.GetAxisByName("A").GeometryElements.Add(new domGeometryElement("extra.dmt", Color.Blue));

            Assert.Equal(99, clone.GetAxisByName("X").InitValue);
            Assert.Equal(10, original.GetAxisByName("X").InitValue);
            ReaderTests.AssertPoint(0, 0, 500, original.Head.AttachPoint.Origin);
            Assert.Single(original.StaticElements);
            Assert.Equal(2, clone.StaticElements.Count);
            Assert.Empty(original.GetAxisByName("A").GeometryElements);
            // Only equality of the surface arrays is checked, so the clone is allowed to share
            // geometry data with the original.
            Assert.Equal(original.StaticElements[0].Surfaces, clone.StaticElements[0].Surfaces);
        }

        [Fact]
        public void AxisNamesAndLetters()
        {
            // The ordinals 1st to 3rd and the kind words match the common resource strings, and 4
            // is expected to give 4th.
            Assert.Equal("1st linear axis", domAxisLinear.CreateName(1));
            Assert.Equal("2nd rotary axis", domAxisRotary.CreateName(2));
            Assert.Equal("3rd linear axis", domAxisLinear.CreateName(3));
            Assert.Equal("4th rotary axis", domAxisRotary.CreateName(4));
            Assert.Equal("Z", domAxisLinear.GetLetterByIndex(2));
            Assert.Equal("L", domAxisRotary.GetLetterByIndex(8));
            // Out-of-range indexes, 6 for linear and 17 for rotary, must throw a plain Exception
            // rather than a derived type, since Assert.Throws checks the exact type.
            Assert.Equal("Bad argument.", Assert.Throws<Exception>(() => domAxisLinear.GetLetterByIndex(6)).Message);
            Assert.Throws<Exception>(() => domAxisRotary.GetLetterByIndex(17));
        }

        [Fact]
        public void PriorityIsReadIgnoringCaseAndWrittenByName()
        {
            domKinematics kinematics = domKinematics.CreateExternalKinematics(new domNotificationManager(), MachineFileTests.SamplePath);

            // The reader yields HIGH for A and LOW for Z, and MtdData writes them back as the enum
            // names in capitals.
            Assert.Equal(eAxisPriority.HIGH, kinematics.GetAxisByName("A").Priority);
            Assert.Equal(eAxisPriority.LOW, kinematics.GetAxisByName("Z").Priority);
            Assert.Contains("PRIORITY=\"HIGH\"", kinematics.MtdData);
            Assert.Contains("PRIORITY=\"LOW\"", kinematics.MtdData);
        }

        [Fact]
        public void EditOfALoadedMachineReachesItsNotificationManager()
        {
            var manager = new domNotificationManager();
            var received = new List<domNotification>();
            manager.Notified += (a_sender, a_notification) => received.Add(a_notification);
            domKinematics kinematics = domKinematics.CreateExternalKinematics(manager, MachineFileTests.SamplePath);
            // Loading must not reach the manager: received stays empty until the edits below.
            Assert.Empty(received);

            kinematics.GetAxisByName("X").MaxValue = 350;
            kinematics.BypassLinearAxisOvertravelChecks = true;
            var origin = new Point3D(0, 0, 90);
            kinematics.Table.AttachPoint.Origin = origin;

            // Each setter sends one notification, in call order. The range change carries the new
            // limit as a boxed double, so the expected value must be 350.0 and not the int 350;
            // the bypass flag carries the kinematics itself, and the table origin carries the same
            // Point3D instance.
            Assert.Equal(new[] { eAction.Action_SettingRange, eAction.Action_SettingMachineExtentsCheck, eAction.ATTACH_POINT_TABLE_ORIGIN_CHANGED }, received.ConvertAll(a_notification => a_notification.Action));
            Assert.Equal(new object[] { 350.0, kinematics, origin }, received.ConvertAll(a_notification => a_notification.Value));
            // The sender stays the axis and not the kinematics, because each element hands the
            // same notification object up to its parent unchanged.
            Assert.Same(kinematics.GetAxisByName("X"), received[0].Sender);
        }
    }
}
