namespace Veltelio.Postprocessor.Dom.Kinematics
{
    using System;
    using System.Runtime.InteropServices;
    using Veltelio.Postprocessor.Dom.Fundamental;


    /// <summary>
    /// Machine type definition, enum description.
    /// 
    /// This enum is used for http://en.wikipedia.org/wiki/Serialization and the user interface.
    /// All plain text definitions have to be unique.
    /// Make sure the enum items are unique and all chars are represented in the common resources.
    /// </summary>
    [ComVisible(true),
    Guid("0535255A-7C1F-4067-B8B4-9AA14245E394")]
    public enum eMtdType : int
    {
        /// <summary>
        /// None has no plain text definition, so unlike every other member it has no plain text
        /// form.
        /// </summary>
        [DescriptionLocalised("s71133312")]
        None = 0,

        /// <summary>
        /// Values are explicit and the enum is COM-visible, so COM clients see these integers; keep
        /// each number fixed when adding members.
        /// </summary>
        [PlainTextDefinition("3-axis")]
        [DescriptionLocalised("s71133304")]
        Mtd3Axis = 1,

        [PlainTextDefinition("4-axis head")]
        [DescriptionLocalised("s71133305")]
        Mtd4AxisHead = 2,

        [PlainTextDefinition("4-axis table")]
        [DescriptionLocalised("s71133306")]
        Mtd4AxisTable = 3,

        [PlainTextDefinition("5-axis head head")]
        [DescriptionLocalised("s71133307")]
        Mtd5AxisHeadHead = 4,

        [PlainTextDefinition("5-axis table head")]
        [DescriptionLocalised("s71133308")]
        Mtd5AxisTableHead = 5,

        [PlainTextDefinition("5-axis table table")]
        [DescriptionLocalised("s71133309")]
        Mtd5AxisTableTable = 6,

        /// <summary>
        /// "external" is a load and save MTD type value as a workaround for backward compatibility with PM;
        /// this enum doesn't cover all strings of possible PM machine types.
        /// </summary>
        [PlainTextDefinition("external")]
        [DescriptionLocalised("s71133303")]
        External = 7,

        /// <summary>
        /// Append new types after Free with the next number, 9, and a plain text not used above.
        /// </summary>
        [PlainTextDefinition("Free kinematics")]
        [DescriptionLocalised("s97398003")]
        Free = 8,
    }// enum eMtdType

}// namespace Veltelio.Postprocessor.Dom.Kinematics
