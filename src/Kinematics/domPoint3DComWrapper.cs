/*
 * COM-visible wrapper around a 3D point or vector. X, Y and Z, the vector tests and the norms are
 * all forwarded to the wrapped IPoint3D, and the wrapper caches nothing.
 */
using System;
using System.Runtime.InteropServices;
using Veltelio.Postprocessor.Dom.Fundamental;
using Veltelio.Postprocessor.Utilities;

namespace Veltelio.Postprocessor.Dom.Kinematics {
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IPoint3D))]
    [Guid("0665F213-A692-42ec-9773-A68BCF688448")]
    public class domPoint3DComWrapper : IPoint3D {
        IPoint3D m_point;
        public domPoint3DComWrapper(IPoint3D a_point) {
            m_point = a_point;
        }

        #region IPoint3D Members

        public double X {
            get { return m_point.X; }
        }

        public double Y {
            get { return m_point.Y; }
        }

        public double Z {
            get { return m_point.Z; }
        }

        public bool IsZeroVector() {
            return m_point.IsZeroVector();
        }

        /// <summary>
        /// The argument is passed on as received, so a COM caller may hand in another wrapper and
        /// the wrapped point compares against it through IPoint3D.
        /// </summary>
        public bool IsCollinear(IPoint3D a_other) {
            return m_point.IsCollinear(a_other);
        }

        public bool IsOrthogonal(IPoint3D a_other) {
            return m_point.IsOrthogonal(a_other);
        }

        public bool IsParallel(IPoint3D a_other) {
            return m_point.IsParallel(a_other);
        }

        public double SquareNorm() {
            return m_point.SquareNorm();
        }

        public double Norm() {
            return m_point.Norm();
        }

        /// <summary>
        /// Normalize runs on the wrapped object, so the wrapper has no copy of its own to update.
        /// </summary>
        public void Normalize() {
            m_point.Normalize();
        }

        #endregion
    }
}
