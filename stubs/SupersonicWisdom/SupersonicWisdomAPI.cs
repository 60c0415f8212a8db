// Stand-in for the Supersonic Wisdom SDK's API (ads/analytics), under the EasyMobile namespace the
// game imports: keeps and prints the levels reported as completed.
using System.Collections.Generic;
using UnityEngine;

namespace EasyMobile
{
    public class SupersonicWisdomAPI
    {
        private readonly List<int> reportedLevels = new List<int>();

        static SupersonicWisdomAPI()
        {
            Host.WorldReset += () => Instance.reportedLevels.Clear();
        }

        private SupersonicWisdomAPI()
        {
            ReportedLevels = reportedLevels.AsReadOnly();
        }

        public static SupersonicWisdomAPI Instance { get; } = new SupersonicWisdomAPI();

        public IReadOnlyList<int> ReportedLevels { get; }

        public void LevelCompleted(int level)
        {
            reportedLevels.Add(level);
            Debug.Log("[SupersonicWisdom] LevelCompleted " + level);
        }
    }
}
