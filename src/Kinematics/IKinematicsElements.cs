/*
 * Declares a COM-friendly indexed list whose items come back as object from Get, so callers must
 * cast them.
 */
namespace Veltelio.Postprocessor.Dom.Kinematics;

using System.Runtime.InteropServices;


[ComVisible(true)]
[Guid("E5BFA060-5145-440a-A82D-391199807941")]
[InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface IKinematicsElementArrayListRO {
   int   Count { get; }

   object Get(int index);
}
