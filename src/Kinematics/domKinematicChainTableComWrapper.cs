/*
 * COM-visible read-only view of the table kinematic chain. It mirrors the head chain wrapper, but
 * its attach point goes through the plain attach point wrapper, which exposes only Origin.
 */
using System.Runtime.InteropServices;
using Veltelio.Postprocessor.Utilities;

namespace Veltelio.Postprocessor.Dom.Kinematics {
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IKinematicChainTableRO))]
    [Guid("62E6A9B3-7009-4413-876B-BA3D097E7F79")]
    public class domKinematicChainTableComWrapper : IKinematicChainTableRO {
        IKinematicChainTableRO m_chain;

        public domKinematicChainTableComWrapper(IKinematicChainTableRO a_chain) {
            m_chain = a_chain;
        }


        #region IKinematicChainTableRO Members

        public IAttachPointRO AttachPoint {
            get {
                return new domAttachPointComWrapper(m_chain.AttachPoint);
            }
        }

        /// <summary>
        /// Returns a fresh list wrapper on every read, so no axis wrappers are built until a COM
        /// client indexes into the list.
        /// </summary>
        public IKinematicsElementArrayListRO Axes {
            get {
                return new domKinematicsElementArrayListComWrapper(m_chain.Axes);
            }
        }

        #endregion
    }
}
