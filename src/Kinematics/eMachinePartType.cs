namespace Veltelio.Postprocessor.Dom.Kinematics
{
    using System;
    using System.Runtime.InteropServices;


    /// <summary>
    /// developer doc, not localised
    /// </summary>
    [ComVisible(true),
    Guid("0171188A-2BCD-4ea5-9FDE-4D981B572585")]
    public enum eMachinePartType : int
    {
        /// <summary>
        /// none; no, error state
        /// </summary>
        None = 0,

        /// <summary>
        /// static, table, -or- simple
        /// </summary>
        Static = 1,

        /// <summary>
        /// head excluding aggregates
        /// </summary>
        Head = 2,

        /// <summary>
        /// table excluding aggregates; Kind of "not-1", but e.g. a cube is simple and a table.
        /// </summary>
        Table = 3,
    }

}// namespace Veltelio.Postprocessor.Dom.Kinematics
