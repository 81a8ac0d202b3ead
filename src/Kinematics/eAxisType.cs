namespace Veltelio.Postprocessor.Dom.Kinematics
{
    using System;
    using System.Runtime.InteropServices;
    using Veltelio.Postprocessor.Dom.Fundamental;


    /// <summary>
    /// Axis type.
    /// 
    /// This enum is used for the user interface. Make sure the enum items are unique
    /// and all chars are represented in the common resources.
    /// </summary>
    [ComVisible(true),
    Guid("C4831A45-F890-41d0-8152-27DC0CE8A6D6")]
    public enum eAxisType : int
    {
        /// <summary>
        /// NONE
        /// Description 'none'
        /// </summary>
        [DescriptionLocalised("s71133312")]
        None = 0,

        /// <summary>
        /// LINEAR
        /// </summary>
        [DescriptionLocalised("s71133311")]
        Linear,

        /// <summary>
        /// ROTARY
        /// </summary>
        [DescriptionLocalised("s71133314")]
        Rotary,

    }// enum eAxisType

}// namespace Veltelio.Postprocessor.Dom.Kinematics
