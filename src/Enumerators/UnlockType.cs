namespace _Scripts.Enumerators
{
    /// <summary>
    /// The unlock spots BoardingManager.SetNextStateAs points at.
    /// </summary>
    public enum UnlockType
    {
        StorageTables,
        StorageCounters,
        StorageMachines,
        StorageWashers
    }
}
