namespace _Scripts.Enumerators
{
    /// <summary>
    /// The state shared by all workers through WorkersManager.
    /// </summary>
    public enum WorkerState
    {
        DoingStuff,
        RecheckForContent,
        WaitingInLine
    }
}
