namespace _Scripts.Systems
{
    /// <summary>
    /// Which counter a cash pile belongs to; CashGenerationSystem.GetGenerationIns looks it up.
    /// </summary>
    public enum CashType
    {
        DINEIN
    }
}
