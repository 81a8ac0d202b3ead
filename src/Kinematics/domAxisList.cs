/*
 * Ordered list of the axes that belong to one kinematic chain. It supports visitor traversal in
 * stored order, cloning through domCloner, and lookup or replacement of an axis by its Name.
 */
namespace Veltelio.Postprocessor.Dom.Kinematics
{
    using System;

    using Veltelio.Postprocessor.Dom.Fundamental;

    /// <summary>
    /// Implements Read/Write objects of the domAxisList class
    /// </summary>
    public class domAxisList : domArrayElementList<domAxisBase, IKinematicsVisitor>, IKinematicsElementArrayListRO
    {
        public override eContext Context
        {
            get
            {
                return eContext.Context_dom_kinematics;
            }
        }

        public override void Accept(IKinematicsVisitor a_visitor)
        {
            if (a_visitor.VisitAxisListStart(this))
            {
                foreach (domAxisBase axis in this)
                {
                    axis.Accept(a_visitor);
                }

                a_visitor.VisitAxisListEnd(this);
            }
        }

        public override object Clone()
        {
            return domCloner.CloneArrayList<domAxisList, domAxisBase>(this);
        }

        public domAxisBase this[string a_name]
        {
            get
            {
                // Returns the first axis whose Name equals a_name, found with Find; every axis
                // needs a non-null Name because Equals is called on it.
                return this.Find(a_axis => a_axis.Name.Equals(a_name));
            }

            set
            {
                // Replaces the matching axis in place at its Position; when no axis has that name,
                // the assignment is ignored rather than appended.
                var o = this.Find(a_axis => a_axis.Name.Equals(a_name));
                if (o != default(domAxisBase))
                {
                    this[o.Position] = value;
                }
            }
        }

        public object Get(int index)
        {
            return this[index];
        }
    }
}
