/*
 * Declares the read-only COM view of one geometry element, giving its bounding box, color, file
 * name and surfaces. Also declares the COM reader contract, which returns an IKinematicsRO from a
 * file path or from XML text.
 */
namespace Veltelio.Postprocessor.Dom.Kinematics;

using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Veltelio.Postprocessor.Dom.Fundamental;


[ComVisible(true)]
[Guid("E64B1C85-12DF-4E83-88BF-D2AC767F2CD0")]
public interface IGeometryElementRO {
   domBoundingBox BoundingBox { get; }

   Color Color { get; }

   string        FileName { get; }

   domSurface[]  Surfaces { get; }
}


[ComVisible(true)]
[Guid("95DEBA1D-5F62-4A03-B674-8FB19CB55FE2")]
[InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface IKinematicsReader {
   IKinematicsRO ReadFile(string a_path);

   IKinematicsRO ReadText(string a_sText);
}
