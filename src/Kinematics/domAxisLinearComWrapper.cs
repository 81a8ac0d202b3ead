/*
 * COM-visible read-only view of an axis, built by the element list wrapper for linear axes. The
 * direction vector is handed out through a new point wrapper on every read. The numeric limits,
 * home, name, type, priority and machine part type are read straight from the wrapped axis each
 * time, so later changes to that axis show through.
 */
using System.Runtime.InteropServices;
using Veltelio.Postprocessor.Dom.Fundamental;
using Veltelio.Postprocessor.Utilities;

namespace Veltelio.Postprocessor.Dom.Kinematics {
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IAxisRO))]
    [Guid("6E99829D-D2B4-41bf-9DE3-159665F0A25F")]
    public class domAxisLinearComWrapper : IAxisRO {
        IAxisRO m_axis;

        public domAxisLinearComWrapper(IAxisRO a_axis) {
            m_axis = a_axis;
        }

        #region IAxisRO Members

        public IPoint3D Direction {
            get {
                return new domPoint3DComWrapper(m_axis.Direction); 
            }
        }

        public double InitValue {
            get {
                return m_axis.InitValue;
            }
        }

        public double MaxValue {
            get {
                return m_axis.MaxValue;
            }
        }

        public double MinValue {
            get {
                return m_axis.MinValue;
            }
        }

        public string Name {
            get {
                return m_axis.Name;
            }
        }

        public eAxisType Type {
            get {
                return m_axis.Type;
            }
        }

        public double Home {
            get {
                return m_axis.Home;
            }
        }

        public eAxisPriority Priority {
            get {
                return m_axis.Priority;
            }
        }

        /// <summary>
        /// Of the two axis wrappers, only this one exposes MachinePartType.
        /// </summary>
        public eMachinePartType MachinePartType {
            get {
                return m_axis.MachinePartType;
            }
        }

        #endregion
    }
}
