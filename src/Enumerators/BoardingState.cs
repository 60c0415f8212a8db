namespace _Scripts.Enumerators
{
    /// <summary>
    /// The tutorial steps in BoardingManager.SetState's order; curStateIndex holds one as an int.
    /// </summary>
    public enum BoardingState
    {
        IDLE,
        START,
        ONBOARD,
        TABLEUNLOCK,
        DINECOUNTERUNLOCK,
        MACHINEUNLOCK,
        SINKUNLOCK,
        TRAYPICK,
        DINEINTAKE,
        WAIT,
        HRUNLOCK,
        OFFICEUPGRADE,
        CLEANTABLES,
        CLEANDISHES,
        TRASHES,
        FINISH,
        ADDCASHIER,
        ADDWAITER,
        ADDWASHER,
        ADDBAGGER,
        ADDDRIVER
    }
}
