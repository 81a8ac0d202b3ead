/*
 * Abstract base for kinematics visitors. It implements every IKinematicsVisitor callback with no
 * effect: each Start method returns false and each End, element and attach point method does
 * nothing. These members are not virtual, so a derived class that needs different behavior must
 * re-implement the interface.
 */
namespace Veltelio.Postprocessor.Dom.Kinematics {
    public abstract class domKinematicsVisitorBase : IKinematicsVisitor {

        #region IKinematicsVisitor Members

        public bool VisitKinematicsStart(IKinematicsRO a_obj) { return false; }
        public void VisitKinematicsEnd(IKinematicsRO a_obj) { }

        public bool VisitStaticElementListStart(IKinematicsElementArrayListRO a_obj) { return false; }
        public void VisitStaticElementListEnd(IKinematicsElementArrayListRO a_obj) { }

        public bool VisitGeometryElementListStart(IKinematicsElementArrayListRO a_obj) { return false; }
        public void VisitGeometryElementListEnd(IKinematicsElementArrayListRO a_obj) { }
        public void VisitGeometryElement(IGeometryElementRO a_obj) { }

        public bool VisitAxisListStart(IKinematicsElementArrayListRO a_obj) { return false; }
        public void VisitAxisListEnd(IKinematicsElementArrayListRO a_obj) { }

        public bool VisitAxisRotaryStart(IAxisRotaryRO a_obj) { return false; }
        public void VisitAxisRotaryEnd(IAxisRotaryRO a_obj) { }
        public bool VisitAxisLinearStart(IAxisRO a_obj) { return false; }
        public void VisitAxisLinearEnd(IAxisRO a_obj) { }

        public bool VisitKinematicChainHeadStart(IKinematicChainHeadRO a_obj) { return false; }
        public void VisitKinematicChainHeadEnd(IKinematicChainHeadRO a_obj) { }
        public bool VisitKinematicChainTableStart(IKinematicChainTableRO a_obj) { return false; }
        public void VisitKinematicChainTableEnd(IKinematicChainTableRO a_obj) { }

        public void VisitAttachPointHead(IAttachPointHeadRO a_obj) { }
        public void VisitAttachPointTable(IAttachPointRO a_obj) { }

        #endregion
    }
}
