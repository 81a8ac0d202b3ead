/*
 * Holds the geometry of the machine's fixed parts. Accept visits the elements between the start
 * and end callbacks only when the start callback returns true, and Clone copies into a new list of
 * the same type.
 */
using Veltelio.Postprocessor.Dom.Fundamental;

namespace Veltelio.Postprocessor.Dom.Kinematics;

public class domStaticElementList : domGeometryElementList {
   public override void Accept(IKinematicsVisitor a_visitor) {
      if (a_visitor.VisitStaticElementListStart(this)) {
         foreach (domGeometryElement geometryElement in this) {
            geometryElement.Accept(a_visitor);
         }

         a_visitor.VisitStaticElementListEnd(this);
      }
   }


   public override object Clone() {
      return domCloner.CloneArrayList<domStaticElementList, domGeometryElement>(this);
   }
}
