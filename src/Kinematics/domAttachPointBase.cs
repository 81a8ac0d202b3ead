/*
 * Abstract DOM element for an attach point: it holds a mutable origin that starts at (0, 0, 0) and
 * reports itself in the ATTACH_POINT context. The read-only interface returns the same stored
 * point that the public Origin property returns.
 */
using Veltelio.Postprocessor.Dom.Fundamental;

namespace Veltelio.Postprocessor.Dom.Kinematics {
    
    public abstract class domAttachPointBase : domElement<domKinematicChainBase, IKinematicsVisitor>, IAttachPointRO {
        public Point3D Origin {
            get {
                return m_origin;
            }
            set {
                m_origin = value;
                // The value is stored before Notify runs, so observers that read Origin during the
                // notification see the new point.
                Notify(CreateNotification(eAction.ATTACH_POINT_TABLE_ORIGIN_CHANGED, value));
            }
        }

        #region IAttachPointRO Members

        IPoint3D IAttachPointRO.Origin {
            get {
                return m_origin;
            }
        }

        #endregion

        #region IXmlElementRO Members

        public override eContext Context {
            get {
                return eContext.ATTACH_POINT;
            }
        }

        #endregion


        protected Point3D m_origin = new Point3D(0, 0, 0);
    }
}
