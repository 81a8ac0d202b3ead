/*
 * Linear axis: Type is fixed to Linear, Clone deep-copies the geometry list, and Accept brackets
 * the geometry elements between start and end visitor calls. The static helpers build a display
 * name from an ordinal and map indices 0 to 5 onto X, Y, Z, U, V and W.
 */
namespace Veltelio.Postprocessor.Dom.Kinematics
{
    using System;

    using Veltelio.Postprocessor.CommonResources.Properties;
    using Veltelio.Postprocessor.Utilities;

    /// <summary>
    /// Implements Read/Write objects of the domAxisLinear class
    /// </summary>
    public class domAxisLinear : domAxisBase
    {
        public domAxisLinear(string a_id)
          : base(a_id)
        {
        }

        public override eAxisType Type
        {
            get
            {
                return eAxisType.Linear;
            }
        }

        public override object Clone()
        {
            domAxisLinear axis = base.Clone<domAxisLinear>();
            // Assigning through the setter re-parents the copied list to the new axis instead of
            // sharing the original's list.
            axis.GeometryElements = this.GeometryElements.Clone() as domGeometryElementList;
            return axis;
        }

        public override void Accept(IKinematicsVisitor a_visitor)
        {
            // A false return from the start call skips the geometry elements and the end call.
            if (a_visitor.VisitAxisLinearStart(this))
            {
                this.GeometryElements.Accept(a_visitor);

                a_visitor.VisitAxisLinearEnd(this);
            }
        }

        public static string CreateName(int a_number)
        {
            // Example: CreateName(2) yields Strings.s2nd, a space, then Strings.s71133310.
            return ConvertIntToNumeral(a_number) + " " + Strings.s71133310;
        }

        public static string GetLetterByIndex(int a_number)
        {
            switch (a_number)
            {
                case 0: return "X";
                case 1: return "Y";
                case 2: return "Z";
                case 3: return "U";
                case 4: return "V";
                case 5: return "W";
                default:
                    // Any index outside 0 to 5, including a negative one, throws.
                    throw new Exception("Bad argument.");
            }
        }
    }
}
