/*
 * Read-only view of a point or vector with tolerance-based geometric tests; Normalize is the one
 * member whose void result implies it changes the value itself.
 */
namespace Veltelio.Postprocessor.Dom.Fundamental
{
    /// <summary>
    /// Read-only point or vector in 3D space
    /// </summary>
    public interface IPoint3D
    {
        double X { get; }

        double Y { get; }

        double Z { get; }

        bool IsZeroVector();

        bool IsCollinear(IPoint3D a_other);

        bool IsOrthogonal(IPoint3D a_other);

        bool IsParallel(IPoint3D a_other);

        double SquareNorm();

        double Norm();

        void Normalize();
    }
}
