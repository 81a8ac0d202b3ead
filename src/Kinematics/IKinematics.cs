/*
 * Declares the read-only COM root of a machine model: its head and table chains, the machine
 * description text, path and type, a visitor entry point, geometry lookup by path, and
 * solver-related flags.
 */
namespace Veltelio.Postprocessor.Dom.Kinematics;

using System.Runtime.InteropServices;


[ComVisible(true)]
[Guid("F6843C81-0C70-449B-904A-279409141101")]
[InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface IKinematicsRO {
   IKinematicChainHeadRO  Head      { get; }
   string                 MtdData   { get; }
   string                 MtdPath   { get; }
   eMtdType               MtdType   { get; }
   IKinematicChainTableRO Table     { get; }
   void Accept(IKinematicsVisitor a_visitor);

   object GetGeometryElement(string a_sPath);

   bool IsAppropriateForStandardSolver();

   bool BypassLinearAxisOvertravelChecks { get; }
}
