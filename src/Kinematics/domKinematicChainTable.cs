/*
 * Table-side kinematic chain: the inherited axes plus a domAttachPointTable. It accepts two kinds
 * of visitor. A plain kinematics visitor sees the attach point and then the axes in stored order,
 * while an IKinematicsWithAxesOrderVisitor sees the attach point and then the axes from last to
 * first. Clone copies the attach point and axes into the new chain through the setters, which
 * re-parent them.
 */
namespace Veltelio.Postprocessor.Dom.Kinematics
{
    using Veltelio.Postprocessor.Dom.Fundamental;
    using Veltelio.Postprocessor.Utilities;

    /// <summary>
    /// Implements Read/Write objects of the %domKinematicChainTable class
    /// </summary>
    public class domKinematicChainTable : domKinematicChainBase, IKinematicChainTableRO, IAcceptor<IKinematicsWithAxesOrderVisitor>
    {
        private domAttachPointTable m_attachPoint = new domAttachPointTable();

        /// <summary>
        /// Required element, can't be null
        /// </summary>
        public domAttachPointTable AttachPoint
        {
            get
            {
                return this.m_attachPoint;
            }
            set
            {
                value.Parent = this;
                this.m_attachPoint = value;
                this.Notify(eAction.Action_SettingAttachPoint, this.m_attachPoint);
            }
        }

        IAttachPointRO IKinematicChainTableRO.AttachPoint
        {
            get
            {
                return this.m_attachPoint;
            }
        }

        IKinematicsElementArrayListRO IKinematicChainTableRO.Axes
        {
            get
            {
                return this.Axes;
            }
        }

        public override object Clone()
        {
            domKinematicChainTable table = base.Clone<domKinematicChainTable>();
            table.AttachPoint = this.AttachPoint.Clone() as domAttachPointTable;
            table.Axes = this.Axes.Clone() as domAxisList;
            return table;
        }

        public override void Accept(IKinematicsVisitor a_visitor)
        {
            if (a_visitor.VisitKinematicChainTableStart(this))
            {
                this.AttachPoint.Accept(a_visitor);

                this.Axes.Accept(a_visitor);

                a_visitor.VisitKinematicChainTableEnd(this);
            }
        }

        public void Accept(IKinematicsWithAxesOrderVisitor a_visitor)
        {
            if (a_visitor.VisitKinematicChainTableStart(this))
            {
                this.AttachPoint.Accept(a_visitor);

                // The list's start and end calls are made here rather than through Axes.Accept,
                // because that method would walk the axes front to back.
                if (a_visitor.VisitAxisListStart(this.Axes))
                {
                    // Walks from the last axis down to index 0. With axes stored as [X, Y, A], the
                    // visitor sees A, then Y, then X, which matches the table part of AxisChain in
                    // domKinematics.
                    for (int i = this.Axes.Count - 1; i >= 0; --i)
                    {
                        this.Axes[i].Accept(a_visitor);
                    }

                    a_visitor.VisitAxisListEnd(this.Axes);
                }

                a_visitor.VisitKinematicChainTableEnd(this);
            }
        }
    }
}
