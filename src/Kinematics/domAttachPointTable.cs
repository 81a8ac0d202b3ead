/*
 * Table-side attach point that adds nothing to domAttachPointBase except cloning into its own type
 * and dispatching to VisitAttachPointTable when visited.
 */
namespace Veltelio.Postprocessor.Dom.Kinematics
{
    using Veltelio.Postprocessor.Utilities;

    /// <summary>
    /// Implements Read/Write objects of the domAttachPointTable class
    /// </summary>
    public class domAttachPointTable : domAttachPointBase
    {
        public override object Clone()
        {
            return base.Clone<domAttachPointTable>();
        }

        public override void Accept(IKinematicsVisitor a_visitor)
        {
            a_visitor.VisitAttachPointTable(this);
        }
    }
}
