/*
 * COM-visible read-only view of a kinematics element list. Count passes through, and Get wraps
 * linear and rotary axes in their COM wrappers so clients do not touch DOM axis objects.
 */
using System;
using System.Runtime.InteropServices;
using Veltelio.Postprocessor.Utilities;

namespace Veltelio.Postprocessor.Dom.Kinematics {
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IKinematicsElementArrayListRO))]
    [Guid("2DC12147-F124-4d0d-88E3-72DA6AFF9202")]
    public class domKinematicsElementArrayListComWrapper : IKinematicsElementArrayListRO {
        IKinematicsElementArrayListRO m_array;

        public domKinematicsElementArrayListComWrapper(IKinematicsElementArrayListRO a_array) {
            m_array = a_array;
        }


        public int Count {
            get {
                return m_array.Count;
            }
        }

        /// <summary>
        /// The item is cast to domAxisBase to read its Type. Linear items get the linear wrapper
        /// and rotary items the rotary wrapper. Any other type is returned as the unwrapped
        /// domAxisBase.
        /// </summary>
        public object Get(int index) {
            var axis = m_array.Get(index) as domAxisBase;
            if (axis.Type == eAxisType.Linear) {
                return new domAxisLinearComWrapper(axis);
            } else if (axis.Type == eAxisType.Rotary) {
                return new domAxisRotaryComWrapper(axis as IAxisRotaryRO);
            }
            return axis;
        }
    }
}
