namespace Veltelio.Postprocessor.Dom.Fundamental
{
    using System;

    /// <summary>
    /// Single precision vertex or normal of a DMT surface
    /// </summary>
    public struct domVector3D
    {
        public float X;
        public float Y;
        public float Z;
    }

    /// <summary>
    /// Triangulated surface of a DMT file
    /// </summary>
    public class domSurface
    {
        public domSurface(domVector3D[] a_vertexes, uint[] a_indexes)
            : this(a_vertexes, null, a_indexes)
        {
        }

        public domSurface(domVector3D[] a_vertexes, domVector3D[] a_normals, uint[] a_indexes)
        {
            this.Vertexes = a_vertexes;
            this.Normals = a_normals;
            this.Indexes = a_indexes;
        }

        public domVector3D[] Vertexes { get; }

        /// <summary>
        /// One normal for each vertex, or null.
        /// </summary>
        public domVector3D[] Normals { get; }

        /// <summary>
        /// Three vertex indexes for each triangle.
        /// </summary>
        public uint[] Indexes { get; }

        public bool IsSmoothed => this.Normals != null;
    }

    /// <summary>
    /// Axis aligned box between a min and a max corner
    /// </summary>
    public class domBoundingBox
    {
        public domVector3D Min;
        public domVector3D Max;

        public domBoundingBox()
        {
            this.Init();
        }

        public bool IsEmpty => this.Min.X > this.Max.X;

        public void Init()
        {
            this.Min = new domVector3D { X = float.MaxValue, Y = float.MaxValue, Z = float.MaxValue };
            this.Max = new domVector3D { X = float.MinValue, Y = float.MinValue, Z = float.MinValue };
        }

        public void Extend(domVector3D[] a_points)
        {
            foreach (domVector3D p in a_points)
            {
                this.Min = new domVector3D { X = Math.Min(this.Min.X, p.X), Y = Math.Min(this.Min.Y, p.Y), Z = Math.Min(this.Min.Z, p.Z) };
                this.Max = new domVector3D { X = Math.Max(this.Max.X, p.X), Y = Math.Max(this.Max.Y, p.Y), Z = Math.Max(this.Max.Z, p.Z) };
            }
        }
    }
}
