/*
 * COM-visible read-only view of an attach point. It keeps only the wrapped IAttachPointRO, and
 * each Origin read wraps that object's current origin in a new point wrapper.
 */
using System.Runtime.InteropServices;
using Veltelio.Postprocessor.Dom.Fundamental;
using Veltelio.Postprocessor.Utilities;

namespace Veltelio.Postprocessor.Dom.Kinematics {
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IAttachPointRO))]
    [Guid("7462D2F1-A6C6-4b99-9FD1-E7FCA3FCFE64")]
    public class domAttachPointComWrapper : IAttachPointRO {
        IAttachPointRO m_attachPoint;

        public domAttachPointComWrapper(IAttachPointRO a_attachPoint) {
            m_attachPoint = a_attachPoint;
        }

        #region IAttachPointRO Members

        public IPoint3D Origin {
            get {
                return new domPoint3DComWrapper(m_attachPoint.Origin);
            }
        }

        #endregion
    }
}
