/*
 * COM-visible read-only view of the head kinematic chain. Each property read wraps a sub-object of
 * the chain: the attach point in a head attach point wrapper, and the axis list in a list wrapper
 * whose Get in turn wraps each axis.
 */
using System.Runtime.InteropServices;
using Veltelio.Postprocessor.Utilities;

namespace Veltelio.Postprocessor.Dom.Kinematics {
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IKinematicChainHeadRO))]
    [Guid("300CEAF6-D88F-41c7-9B29-205C4DA32530")]
    public class domKinematicChainHeadComWrapper : IKinematicChainHeadRO {
        IKinematicChainHeadRO m_chain;

        public domKinematicChainHeadComWrapper(IKinematicChainHeadRO a_chain) {
            m_chain = a_chain;
        }

        #region IKinematicChainHeadRO Members

        public IAttachPointHeadRO AttachPoint {
            get {
                return new domAttachPointHeadComWrapper(m_chain.AttachPoint);
            }
        }

        /// <summary>
        /// Returns a fresh list wrapper on every read; axes are only wrapped when Get is called on
        /// it.
        /// </summary>
        public IKinematicsElementArrayListRO Axes {
            get {
                return new domKinematicsElementArrayListComWrapper(m_chain.Axes);
            }
        }

        #endregion
    }
}
