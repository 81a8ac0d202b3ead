/*
 * Declares a disposable sink that receives the machine description XML and geometry streams by id.
 */
using System;
using System.IO;
using System.Xml;

namespace Veltelio.Postprocessor.Dom.Kinematics;

public interface IKinematicsDataComposer : IDisposable {
   void SetMtd(XmlDocument a_value);

   void SetDmt(string a_sId, Stream a_value);
}
