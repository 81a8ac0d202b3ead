/*
 * COM-visible read-only view of a head attach point. Direction, Origin and Orientation each build
 * a new domPoint3DComWrapper on every read, so two reads give two COM objects over the same
 * underlying point. The wrapper keeps no state except the wrapped reference.
 */
using System.Runtime.InteropServices;
using Veltelio.Postprocessor.Dom.Fundamental;
using Veltelio.Postprocessor.Utilities;

namespace Veltelio.Postprocessor.Dom.Kinematics {
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IAttachPointHeadRO))]
    [Guid("23D91E03-2E00-4001-A3CC-5775A69C08E9")]
    public class domAttachPointHeadComWrapper : IAttachPointHeadRO {
        IAttachPointHeadRO m_attachPointHead;

        public domAttachPointHeadComWrapper(IAttachPointHeadRO a_attachPointHead) {
            m_attachPointHead = a_attachPointHead;
        }

        #region IAttachPointHeadRO Members

        public IPoint3D Direction {
            get {
                return new domPoint3DComWrapper(m_attachPointHead.Direction);
            }
        }

        public IPoint3D Origin {
            get {
                return new domPoint3DComWrapper(m_attachPointHead.Origin);
            }
        }

        public IPoint3D Orientation {
            get {
                return new domPoint3DComWrapper(m_attachPointHead.Orientation);
            }
        }

        #endregion
    }
}
