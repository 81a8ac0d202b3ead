/*
 * Common base of the head and table chains. Each chain owns a domAxisList, which starts out empty,
 * and each chain is parented by the domKinematics model. The axis list is also exposed read-only
 * as IKinematicsElementArrayListRO.
 */
namespace Veltelio.Postprocessor.Dom.Kinematics
{
    using Veltelio.Postprocessor.Dom.Fundamental;

    /// <summary>
    /// Implements Read/Write objects of the %domKinematicChainBase class
    /// </summary>
    public abstract class domKinematicChainBase : domElement<domKinematics, IKinematicsVisitor>, IKinematicChainRO
    {
        private domAxisList m_axes = new domAxisList();

        /// <summary>
        /// Required element, can't be null
        /// </summary>
        public domAxisList Axes
        {
            get
            {
                return this.m_axes;
            }
            set
            {
                // Parent is assigned before the list is stored, which keeps the list's parent
                // pointing at this chain; a null value fails at that assignment.
                value.Parent = this;
                this.m_axes = value;
            }
        }

        IKinematicsElementArrayListRO IKinematicChainRO.Axes
        {
            get
            {
                return this.m_axes;
            }
        }

        public override eContext Context
        {
            get
            {
                return eContext.Context_dom_kinematics;
            }
        }
    }
}
