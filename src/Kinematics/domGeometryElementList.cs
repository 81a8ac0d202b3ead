/*
 * Ordered list of geometry elements that is visited as one unit: Accept calls the visitor's list
 * start, and only if that returns true visits each element in order and then calls the list end.
 */
using Veltelio.Postprocessor.Dom.Fundamental;

namespace Veltelio.Postprocessor.Dom.Kinematics
{
	public class domGeometryElementList : domArrayElementList<domGeometryElement, IKinematicsVisitor>, IKinematicsElementArrayListRO
	{
		public override eContext Context => eContext.MACHINE_COMPONENT;

		public override void Accept(IKinematicsVisitor a_visitor)
		{
			if (a_visitor.VisitGeometryElementListStart(this))
			{
				foreach (domGeometryElement element in this)
				{
					element.Accept(a_visitor);
				}
				a_visitor.VisitGeometryElementListEnd(this);
			}
		}

		public override object Clone()
		{
			return domCloner.CloneArrayList<domGeometryElementList, domGeometryElement>(this);
		}

		/// <summary>
		/// Returns the element boxed as object; an out-of-range index fails in the indexer.
		/// </summary>
		public object Get(int index)
		{
			return this[index];
		}
	}
}
