namespace Veltelio.Postprocessor.Dom.Kinematics
{
    using System;
    using System.Runtime.InteropServices;
    using Veltelio.Postprocessor.Dom.Fundamental;


    /// <summary>
    /// priority of an axis in order for an axis solution to get found
    /// </summary>
    [ComVisible(true),
    Guid("25D4BDA5-8105-47cd-96FE-73621ECFB881")]
    public enum eAxisPriority : int
    {
        /// <summary>
        /// AUTO
        /// Strom owns an internal "jig saw puzzle" strategy to find axis solutions even if axes are referenced by other axes.
        /// </summary>
        [DescriptionLocalised("s71344000")]
        AUTO = 0,

        /// <summary>
        /// HIGH
        /// Strom tries most intensively to get solutions for axes with high priority.
        ///
        /// Auto | High | Medium | Low | Static
        /// </summary>
        [DescriptionLocalised("s71344001")]
        HIGH = 1,

        /// <summary>
        /// MEDIUM
        ///
        /// Auto | High | Medium | Low | Static
        /// </summary>
        [DescriptionLocalised("s71344002")]
        MEDIUM = 2,

        /// <summary>
        /// LOW
        ///
        /// Auto | High | Medium | Low | Static
        /// </summary>
        [DescriptionLocalised("s71344003")]
        LOW = 3,

        /// <summary>
        /// STATIC
        /// If all other axes are initialised an axis with static priority will be calculated ultimately
        /// by an algorithm which looks for free axes to manipulate.
        ///
        /// Auto | High | Medium | Low | Static
        /// </summary>
        [DescriptionLocalised("s71344004")]
        STATIC = 4,

    }// enum eAxisPriority

}// namespace Veltelio.Postprocessor.Dom.Kinematics
