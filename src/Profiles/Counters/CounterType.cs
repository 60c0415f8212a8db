namespace _Scripts.Profiles.Counters
{
    /// <summary>
    /// The kinds of counter WorkersManager hands to workers.
    /// </summary>
    public enum CounterType
    {
        DineIn,
        DriveThru,
        SoupMachine,
        SoupPackageThrow,
        TrayPicking,
        TrayPickingTemp,
        TrashPickingSeat,
        TrashThrowOnBin
    }
}
