/*
 * Declares the axis and attach-point contracts of the kinematics model. IAxis is the writable form
 * used while a model is built: it has concrete Point3D directions, settable limits, an unlimited
 * flag and the list of attached geometry. The COM-visible RO interfaces give the same data
 * read-only through IPoint3D. IAxisRO covers any axis, IAxisRotaryRO adds the rotation origin,
 * IAttachPointRO carries only an origin for the table, and IAttachPointHeadRO adds direction and
 * orientation for the head.
 */
namespace Veltelio.Postprocessor.Dom.Kinematics;

using System.Runtime.InteropServices;
using Veltelio.Postprocessor.Dom.Fundamental;


[ComVisible(true)]
[Guid("BD86406A-EA83-4F7B-A676-DE09580A6E65")]
public interface IAttachPointHeadRO {
   IPoint3D Direction { get; }
   IPoint3D Origin    { get; }
   IPoint3D Orientation { get; }
}

public interface IAxis {
   Point3D Direction { get; set; }

   double InitValue { get; set; }

   double MaxValue { get; set; }

   double MinValue { get; set; }

   bool IsUnlimited { get; set; }

   string Name { get; set; }

   domGeometryElementList GeometryElements { get; set; }

   eAxisType Type { get; }

   double Home { get; set; }

   eAxisPriority Priority { get; set; }

   eMachinePartType MachinePartType { get; set; }
}


[ComVisible(true)]
[Guid("58CA545D-B85B-44DD-9079-1339F9CAA2C6")]
public interface IAxisRO {
   IPoint3D Direction { get; }

   double InitValue { get; }

   double MaxValue { get; }

   double MinValue { get; }

   string Name { get; }

   eAxisType Type { get; }

   double Home { get; }

   eAxisPriority Priority { get; }

   eMachinePartType MachinePartType { get; }
}


[ComVisible(true)]
[Guid("DCDB62E6-9D59-492B-8D5C-C156E51B8890")]
public interface IAxisRotaryRO {
   IPoint3D Origin { get; }

   IPoint3D Direction { get; }

   double InitValue { get; }

   double MaxValue { get; }

   double MinValue { get; }

   string Name { get; }

   eAxisType Type { get; }

   double Home { get; }

   eAxisPriority Priority { get; }
}


[ComVisible(true)]
[Guid("F8FAC72A-7BC6-4C05-B830-6F07F69EEDDD")]
public interface IAttachPointRO {
   IPoint3D Origin { get; }
}
