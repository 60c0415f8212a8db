namespace _Scripts.Enumerators
{
    /// <summary>
    /// None is a counter that is no assembly line; WorkerSystem sends it to its default branch.
    /// </summary>
    public enum AssemblyType
    {
        None,
        DineIn,
        TakeAway
    }
}
