namespace Veltelio.Postprocessor.Dom.Kinematics
{
    /// <summary>
    /// Visitor that gets the table axes in reverse order, from the table outwards (see domKinematicChainTable.Accept).
    /// </summary>
    public interface IKinematicsWithAxesOrderVisitor : IKinematicsVisitor
    {
    }// interface IKinematicsWithAxesOrderVisitor

}// namespace Veltelio.Postprocessor.Dom.Kinematics
