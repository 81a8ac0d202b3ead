/*
 * Models the attach point at the end of the head chain: a direction vector that starts as (0, 0,
 * 1) and an orientation vector that starts as (1, 0, 0), on top of the origin kept by
 * domAttachPointBase. Both writable properties replace the stored point and raise a change
 * notification on every set, whether or not the value differs. The explicit IAttachPointHeadRO
 * members give read-only consumers the same stored points, typed as IPoint3D. Accept reports the
 * object to a kinematics visitor with a single call and has no children to walk.
 */
namespace Veltelio.Postprocessor.Dom.Kinematics
{
    using Veltelio.Postprocessor.Dom.Fundamental;

    /// <summary>
    /// Implements Read/Write objects of the %domAttachPointHead class
    /// </summary>
    public class domAttachPointHead : domAttachPointBase, IAttachPointHeadRO
    {
        /// <summary>
        /// Required element.
        /// </summary>
        protected Point3D m_direction = new Point3D(0, 0, 1);

        /// <summary>
        /// Required element.
        /// </summary>
        protected Point3D m_orientation = new Point3D(1, 0, 0);

        /// <summary>
        /// Direction
        /// </summary>
        public Point3D Direction
        {
            get
            {
                return this.m_direction;
            }
            set
            {
                this.m_direction = value;
                this.Notify(this.CreateNotification(eAction.Action_SettingValue, value));
            }
        }

        IPoint3D IAttachPointHeadRO.Direction
        {
            get
            {
                return this.m_direction;
            }
        }

        /// <summary>
        /// Origin is the m_origin field inherited from domAttachPointBase; this class only
        /// re-exposes it through the read-only interface.
        /// </summary>
        IPoint3D IAttachPointHeadRO.Origin
        {
            get
            {
                return this.m_origin;
            }
        }

        /// <summary>
        /// Orientation
        /// </summary>
        public Point3D Orientation
        {
            get
            {
                return this.m_orientation;
            }
            set
            {
                this.m_orientation = value;
                this.Notify(this.CreateNotification(eAction.Action_SettingOrientation, value));
            }
        }

        IPoint3D IAttachPointHeadRO.Orientation
        {
            get
            {
                return this.m_orientation;
            }
        }

        public override object Clone()
        {
            return base.Clone<domAttachPointHead>();
        }

        public override void Accept(IKinematicsVisitor a_visitor)
        {
            a_visitor.VisitAttachPointHead(this);
        }
    }
}
