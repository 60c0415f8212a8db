namespace _Scripts.Managers
{
    /// <summary>
    /// The events raised through EventsManager.FireEvent.
    /// </summary>
    public enum GameEvents
    {
        BATCH_COMPLETED,
        CUSTOMER_FOOD_EATEN,
        CUSTOMER_FOR_ANGER,
        CUSTOMER_FULL,
        CUSTOMER_REACHED,
        CUSTOMER_SERVE,
        DINE_IN_ORDER_PLACED,
        UNLOCK_NEW_DRIVE_THRU_CAR
    }
}
