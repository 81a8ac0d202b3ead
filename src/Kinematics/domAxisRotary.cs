/*
 * Rotary axis: adds an origin point, starting at (0, 0, 0), to the direction and limits inherited
 * from domAxisBase. Type is fixed to Rotary, Clone deep-copies the geometry list, and Accept
 * brackets the geometry elements between start and end visitor calls. The read-only IAxisRotaryRO
 * view exposes the origin and the inherited direction as IPoint3D. The static helpers name an axis
 * by its ordinal and map an index onto a rotary axis letter.
 */
namespace Veltelio.Postprocessor.Dom.Kinematics
{
    using System;
    using Veltelio.Postprocessor.CommonResources.Properties;
    using Veltelio.Postprocessor.Dom.Fundamental;

    /// <summary>
    /// Implements Read/Write objects of the %domAxisRotary class
    /// </summary>
    public class domAxisRotary : domAxisBase, IAxisRotaryRO
    {
        private Point3D m_origin = new Point3D(0, 0, 0);
        public domAxisRotary(string a_id)
            : base(a_id)
        {
        }

        /// <summary>
        /// Origin.
        /// </summary>
        public Point3D Origin
        {
            get
            {
                return this.m_origin;
            }
            set
            {
                // Notifies on every assignment, even when the point is unchanged.
                this.m_origin = value;
                this.Notify(this.CreateNotification(eAction.Action_SettingOrigin, value));
            }
        }

        IPoint3D IAxisRotaryRO.Origin
        {
            get
            {
                return this.m_origin;
            }
        }

        IPoint3D IAxisRotaryRO.Direction
        {
            get
            {
                return this.m_direction;
            }
        }

        public override eAxisType Type
        {
            get
            {
                return eAxisType.Rotary;
            }
        }

        public override object Clone()
        {
            domAxisRotary axis = base.Clone<domAxisRotary>();
            // Goes through the setter so that the Parent of the copied list is the new axis.
            axis.GeometryElements = this.GeometryElements.Clone() as domGeometryElementList;
            return axis;
        }

        public override void Accept(IKinematicsVisitor a_visitor)
        {
            // When VisitAxisRotaryStart returns false, neither the geometry elements nor
            // VisitAxisRotaryEnd are visited.
            if (a_visitor.VisitAxisRotaryStart(this))
            {
                this.GeometryElements.Accept(a_visitor);

                a_visitor.VisitAxisRotaryEnd(this);
            }
        }

        public static string CreateName(int a_number)
        {
            return ConvertIntToNumeral(a_number) + " " + Strings.s71133313;
        }

        /// <summary>
        /// Indices 0 to 16 map to A through H and then L through T, so I, J and K are never
        /// produced; for example, 8 gives "L" and 16 gives "T". Any other index throws.
        /// </summary>
        public static string GetLetterByIndex(int a_number)
        {
            switch (a_number)
            {
                case 0: return "A";
                case 1: return "B";
                case 2: return "C";
                case 3: return "D";
                case 4: return "E";
                case 5: return "F";
                case 6: return "G";
                case 7: return "H";
                case 8: return "L";
                case 9: return "M";
                case 10: return "N";
                case 11: return "O";
                case 12: return "P";
                case 13: return "Q";
                case 14: return "R";
                case 15: return "S";
                case 16: return "T";
                default:
                    throw new Exception("Bad argument.");
            }
        }
    }
}
