/*
 * Head-side kinematic chain: the inherited axes plus a domAttachPointHead carrying direction and
 * orientation. Clone copies the attach point and the axes into the new chain, and Accept walks the
 * axes before reporting the attach point.
 */
namespace Veltelio.Postprocessor.Dom.Kinematics
{
    using Veltelio.Postprocessor.Dom.Fundamental;

    /// <summary>
    /// Implements Read/Write objects of the %domKinematicChainHead class
    /// </summary>
    public class domKinematicChainHead : domKinematicChainBase, IKinematicChainHeadRO
    {
        /// <summary>
        /// Required element, can't be null
        /// </summary>
        private domAttachPointHead m_attachPoint = new domAttachPointHead();

        /// <summary>
        /// Required element, can't be null
        /// </summary>
        public domAttachPointHead AttachPoint
        {
            get
            {
                return this.m_attachPoint;
            }
            set
            {
                value.Parent = this;
                this.m_attachPoint = value;
                // Notifies on each assignment, so the Clone path below also raises this
                // notification on the new chain.
                this.Notify(eAction.Action_SettingAttachPoint, this.m_attachPoint);
            }
        }

        public override object Clone()
        {
            domKinematicChainHead head = base.Clone<domKinematicChainHead>();
            // Both parts go through the setters, so their Parent becomes the copy rather than the
            // original chain.
            head.AttachPoint = this.AttachPoint.Clone() as domAttachPointHead;
            head.Axes = this.Axes.Clone() as domAxisList;
            return head;
        }

        public override void Accept(IKinematicsVisitor a_visitor)
        {
            if (a_visitor.VisitKinematicChainHeadStart(this))
            {
                this.Axes.Accept(a_visitor);

                a_visitor.VisitKinematicChainHeadEnd(this);

                // The attach point is visited after VisitKinematicChainHeadEnd, outside the
                // start/end bracket, but still only when the start call returned true; the table
                // chain visits its attach point first instead.
                this.AttachPoint.Accept(a_visitor);
            }
        }

        IAttachPointHeadRO IKinematicChainHeadRO.AttachPoint
        {
            get
            {
                return this.m_attachPoint;
            }
        }

        IKinematicsElementArrayListRO IKinematicChainHeadRO.Axes
        {
            get
            {
                return this.Axes;
            }
        }
    }
}
