using System.Collections.Generic;
using System.IO;
using System.Xml;
using Veltelio.Postprocessor.Utilities;

namespace Veltelio.Postprocessor.Dom.Kinematics;

/// <summary>
/// Read side. GetMtd returns the MTD document, and DmtEntries exposes the deferred streams.
/// </summary>
public interface IKinematicsDataProvider {
   XmlDocument GetMtd();

   /// <summary>
   /// First - name of machine part, second - Stream instance is deferred - will be opened when accessed.
   /// </summary>
   Dictionary<string, uLazyWrapper<Stream>> DmtEntries { get; }
}
