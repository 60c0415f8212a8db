using System;

namespace _Scripts.Managers
{
    /// <summary>
    /// Shared game state and actions that counters read without knowing each other.
    /// </summary>
    public class GameMediator
    {
        public static readonly GameMediator Instance = new GameMediator();

        public readonly GeneralGameStats _generalGameStats = new GeneralGameStats();
        public readonly GameActions _actions = new GameActions();

        public class GeneralGameStats
        {
            /// <summary>
            /// True while a dine-in order slip is still out.
            /// </summary>
            public bool IsOrdersAvailable => OrderSpawnerSystem.Instance != null &&
                                             OrderSpawnerSystem.Instance.allDineInOrders.Exists(x => x != null);
        }

        public class GameActions
        {
            /// <summary>
            /// Raised when a counter puts new stock out.
            /// </summary>
            public Action StockUpdateAction;
        }
    }
}
