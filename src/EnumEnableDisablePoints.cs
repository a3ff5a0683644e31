/// <summary>
/// The lifecycle point at which EnableDisableGos acts.
/// </summary>
public enum EnumEnableDisablePoints
{
    Awake,
    OnEnable,
    Start,
    OnDisable
}
