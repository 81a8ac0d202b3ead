/*
 * Declares a COM-visible dual interface for visiting a read-only kinematics model, plus a builder
 * interface that extends it with an XML document. The callbacks come in Start/End pairs for
 * containers: the whole kinematics, static, geometry and axis lists, rotary and linear axes, and
 * head and table chains. Geometry elements and attach points are leaves with one callback each.
 */
namespace Veltelio.Postprocessor.Dom.Kinematics
{
    using System;
    using System.Runtime.InteropServices;
    using System.Xml;


    /// <summary>
    /// STANDBY
    /// This interface is supposed to extend the IDispatch interface. Microsoft does not consider it a dual interface but rather an ultra customer interface. See: http://support.microsoft.com/?kbid=309416
    /// </summary>
    [ComVisible(true),
    Guid("2B24E060-858A-48ee-B39B-CDF606C329C9"),
    InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IKinematicsVisitor
    {
        /// <summary>
        /// Start callbacks return a bool while each matching End returns nothing; what the bool
        /// means is left to the caller.
        /// </summary>
        bool VisitKinematicsStart(IKinematicsRO a_obj);

        void VisitKinematicsEnd(IKinematicsRO a_obj);

        #region - elements -

        /// <summary>
        /// The static, geometry and axis lists share one list type, so only the callback that fires
        /// tells them apart.
        /// </summary>
        bool VisitStaticElementListStart(IKinematicsElementArrayListRO a_obj);

        void VisitStaticElementListEnd(IKinematicsElementArrayListRO a_obj);

        bool VisitGeometryElementListStart(IKinematicsElementArrayListRO a_obj);

        void VisitGeometryElementListEnd(IKinematicsElementArrayListRO a_obj);

        void VisitGeometryElement(IGeometryElementRO a_obj);

        #endregion - elements -


        #region - axes -
        bool VisitAxisListStart(IKinematicsElementArrayListRO a_obj);

        void VisitAxisListEnd(IKinematicsElementArrayListRO a_obj);

        bool VisitAxisRotaryStart(IAxisRotaryRO a_obj);

        void VisitAxisRotaryEnd(IAxisRotaryRO a_obj);

        /// <summary>
        /// Linear axes arrive as the base axis interface, while rotary axes get their own derived
        /// type.
        /// </summary>
        bool VisitAxisLinearStart(IAxisRO a_obj);

        void VisitAxisLinearEnd(IAxisRO a_obj);

        #endregion - axes -


        #region - kinematic chain -

        bool VisitKinematicChainHeadStart(IKinematicChainHeadRO a_obj);

        void VisitKinematicChainHeadEnd(IKinematicChainHeadRO a_obj);

        bool VisitKinematicChainTableStart(IKinematicChainTableRO a_obj);

        void VisitKinematicChainTableEnd(IKinematicChainTableRO a_obj);

        void VisitAttachPointHead(IAttachPointHeadRO a_obj);

        void VisitAttachPointTable(IAttachPointRO a_obj);

        #endregion - kinematic chain -

    }// interface IKinematicsVisitor


    /// <summary>
    /// STANDBY
    /// </summary>
    public interface IMTDBuilder : IKinematicsVisitor
    {
        /// <summary>
        /// The document the builder exposes next to its inherited visitor callbacks.
        /// </summary>
        XmlDocument Document { get; }

    }// interface IMTDBuilder

}// namespace Veltelio.Postprocessor.Dom.Kinematics
