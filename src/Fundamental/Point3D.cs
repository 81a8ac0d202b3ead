namespace Veltelio.Postprocessor.Dom.Fundamental
{
    using System;

    /// <summary>
    /// Point or vector in 3D space
    /// </summary>
    public class Point3D : IPoint3D
    {
        /// <summary>
        /// Tolerance of the zero, parallel and orthogonal tests
        /// </summary>
        private const double Tolerance = 1e-9;

        public Point3D(double a_x, double a_y, double a_z)
        {
            this.X = a_x;
            this.Y = a_y;
            this.Z = a_z;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        public double SquareNorm()
        {
            return this.X * this.X + this.Y * this.Y + this.Z * this.Z;
        }

        public double Norm()
        {
            return Math.Sqrt(this.SquareNorm());
        }

        public void Normalize()
        {
            double norm = this.Norm();
            this.X /= norm;
            this.Y /= norm;
            this.Z /= norm;
        }

        public bool IsZeroVector()
        {
            return this.Norm() <= Tolerance;
        }

        /// <summary>
        /// True for the same or the opposite sense.
        /// </summary>
        public bool IsParallel(IPoint3D a_other)
        {
            return this.VectorMul(a_other).Norm() <= Tolerance * this.Norm() * a_other.Norm();
        }

        /// <summary>
        /// True for the same or the opposite sense.
        /// </summary>
        public bool IsCollinear(IPoint3D a_other)
        {
            return this.IsParallel(a_other);
        }

        public bool IsOrthogonal(IPoint3D a_other)
        {
            return Math.Abs(this.ScalarMul(a_other)) <= Tolerance * this.Norm() * a_other.Norm();
        }

        private double ScalarMul(IPoint3D a_other)
        {
            return this.X * a_other.X + this.Y * a_other.Y + this.Z * a_other.Z;
        }

        /// <summary>
        /// Cross product this x a_other.
        /// </summary>
        public IPoint3D VectorMul(IPoint3D a_other)
        {
            return new Point3D(this.Y * a_other.Z - this.Z * a_other.Y,
                               this.Z * a_other.X - this.X * a_other.Z,
                               this.X * a_other.Y - this.Y * a_other.X);
        }

        /// <summary>
        /// Angle between two vectors, 0..PI.
        /// </summary>
        public double AngleRad(IPoint3D a_other)
        {
            return Math.Atan2(this.VectorMul(a_other).Norm(), this.ScalarMul(a_other));
        }

        /// <summary>
        /// Rotates the vector about an axis through the origin by the right-hand rule (Rodrigues' formula).
        /// </summary>
        public IPoint3D RotateAboutAxis(IPoint3D a_axis, double a_angle)
        {
            var k = new Point3D(a_axis.X, a_axis.Y, a_axis.Z);
            k.Normalize();
            var cross = k.VectorMul(this);
            double cos = Math.Cos(a_angle);
            double sin = Math.Sin(a_angle);
            double dot = k.ScalarMul(this) * (1 - cos);
            return new Point3D(this.X * cos + cross.X * sin + k.X * dot,
                               this.Y * cos + cross.Y * sin + k.Y * dot,
                               this.Z * cos + cross.Z * sin + k.Z * dot);
        }
    }
}
