namespace _Scripts.Helpers
{
    /// <summary>
    /// The player's place in the game: WorldIndex -1 means a bonus world, BonusWorldIndex tells
    /// which.
    /// </summary>
    public static class DataManager
    {
        public static int WorldIndex;
        public static int BonusWorldIndex;
        public static int LevelIndex;
    }
}
