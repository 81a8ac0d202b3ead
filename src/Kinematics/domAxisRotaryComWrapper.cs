/*
 * COM-visible read-only view of a rotary axis, built by the element list wrapper when an axis
 * reports eAxisType.Rotary. Both vectors are wrapped again on every read, while limits, home,
 * name, type and priority pass through unchanged. No values are cached, so each read reflects the
 * wrapped axis at that moment.
 */
using System.Runtime.InteropServices;
using Veltelio.Postprocessor.Dom.Fundamental;
using Veltelio.Postprocessor.Utilities;

namespace Veltelio.Postprocessor.Dom.Kinematics {
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IAxisRotaryRO))]
    [Guid("9877B0BC-3DA7-48bb-8D21-A9219DD6AC73")]
    public class domAxisRotaryComWrapper : IAxisRotaryRO {
        IAxisRotaryRO m_axis;

        public domAxisRotaryComWrapper(IAxisRotaryRO a_axis) {
            m_axis = a_axis;
        }

        #region IAxisRotaryRO Members

        /// <summary>
        /// Unlike the linear wrapper, a rotary axis exposes a point as well as a direction.
        /// </summary>
        public IPoint3D Origin {
            get {
                return new domPoint3DComWrapper(m_axis.Origin);
            }
        }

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

        #endregion
    }
}
