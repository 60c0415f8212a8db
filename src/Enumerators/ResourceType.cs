namespace _Scripts.Enumerators
{
    /// <summary>
    /// What a counter holds or works with; Player and Worker name the two upgrade areas.
    /// </summary>
    public enum ResourceType
    {
        None,
        Bread,
        Burger,
        Coffee,
        Dish,
        Meat,
        Player,
        Worker
    }
}
