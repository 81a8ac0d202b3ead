namespace Veltelio.Postprocessor.Dom.Fundamental
{
    /// <summary>
    /// Context of a DOM element
    /// </summary>
    public enum eContext : int
    {
        Context_dom_kinematics,
        MACHINE_COMPONENT,
        ATTACH_POINT,
    }

    /// <summary>
    /// Action reported by a notification
    /// </summary>
    public enum eAction : int
    {
        Action_SettingValue,
        Action_SettingOrientation,
        Action_SettingOrigin,
        Action_SettingConstraint,
        Action_SettingRange,
        Action_SettingUnlimited,
        Action_SettingInitValue,
        Action_SettingHome,
        Action_SettingPriority,
        Action_SettingAttachPoint,
        Action_SettingMachineExtentsCheck,
        ATTACH_POINT_TABLE_ORIGIN_CHANGED,
    }
}
