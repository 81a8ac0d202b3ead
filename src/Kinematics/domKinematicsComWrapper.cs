/*
 * COM-visible root of the read-only kinematics view. The Head and Table chains are wrapped on
 * every read. String, enum and boolean members, geometry lookup and the solver check are forwarded
 * to the wrapped model. Accept sends visitors to the underlying model rather than to wrappers, so
 * visitor callbacks receive the model's own objects.
 */
using System.Runtime.InteropServices;
using Veltelio.Postprocessor.Utilities;

namespace Veltelio.Postprocessor.Dom.Kinematics {
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IKinematicsRO))]
    [Guid("380F23A2-69BD-462f-9D68-238F0BB9BA36")]
    public class domKinematicsComWrapper : IKinematicsRO {
        IKinematicsRO m_kinematics;
        public domKinematicsComWrapper(IKinematicsRO a_kinematics) {
            m_kinematics = a_kinematics;
        }

        #region IKinematicsRO Members
        public IKinematicChainHeadRO Head {
            get {
                return new domKinematicChainHeadComWrapper(m_kinematics.Head);
            }
        }

        public string MtdData {
            get {
                return m_kinematics.MtdData;
            }
        }

        public string MtdPath {
            get {
                return m_kinematics.MtdPath;
            }
        }

        public eMtdType MtdType {
            get {
                return m_kinematics.MtdType;
            }
        }

        public IKinematicChainTableRO Table {
            get {
                return new domKinematicChainTableComWrapper(m_kinematics.Table);
            }
        }

        /// <summary>
        /// The pattern variable has the static type IKinematicsWithAxesOrderVisitor, and casting to
        /// domKinematics lets the compiler choose that class's Accept overload for this visitor
        /// type. Other visitors go through the plain IKinematicsRO.Accept.
        /// </summary>
        public void Accept(IKinematicsVisitor a_visitor) {
            if (a_visitor is IKinematicsWithAxesOrderVisitor ordered)
                (m_kinematics as domKinematics).Accept(ordered);
            else
                m_kinematics.Accept(a_visitor);
        }

        /// <summary>
        /// The returned object comes straight from the model and is not wrapped for COM.
        /// </summary>
        public object GetGeometryElement(string a_sPath) {
            return m_kinematics.GetGeometryElement(a_sPath);
        }

        public bool IsAppropriateForStandardSolver() {
            return m_kinematics.IsAppropriateForStandardSolver();
        }

        public bool BypassLinearAxisOvertravelChecks {
            get {
                return m_kinematics.BypassLinearAxisOvertravelChecks;
            }
        }

        #endregion

    }
}
