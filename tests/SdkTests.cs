/*
 * Checks which level number reaches the SDK once it is made ready. Each test sets the static
 * world, level and bonus-world indices on DataManager, creates an SdkInit object, marks the SDK
 * ready and then reads the levels the SDK instance recorded.
 */
using _Scripts.Helpers;
using EasyMobile;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SdkTests : SceneTest
    {
        public SdkTests() : base(false)
        {
        }

        private static void Start()
        {
            // SdkInit is created before MakeReady, so whatever it does when the SDK becomes ready
            // is what the assertions observe.
            new GameObject("Sdk").AddComponent<SdkInit>();
            SupersonicWisdomPlugin.Instance.MakeReady(true);
        }

        [Fact]
        public void WhenTheSdkIsReadyTheWorldAndLevelAreReported()
        {
            DataManager.WorldIndex = 2;
            DataManager.LevelIndex = 5;
            Start();
            Assert.Equal(new[] { 2053 }, SupersonicWisdomAPI.Instance.ReportedLevels);
        }

        [Fact]
        public void ABonusWorldReportsTheBonusWorldIndex()
        {
            DataManager.WorldIndex = -1;
            DataManager.BonusWorldIndex = 7;
            Start();
            // When WorldIndex is -1, the bonus world index is reported unchanged and the level
            // index is not used.
            Assert.Equal(new[] { 7 }, SupersonicWisdomAPI.Instance.ReportedLevels);
        }

        [Fact]
        public void WithNotLoadLanguageNothingReachesTheSdk()
        {
            DatabaseManager.NotLoadLanguage = true;
            try
            {
                Start();
            }
            finally
            {
                // NotLoadLanguage is static, so it is reset in finally to keep it out of later
                // tests even if Start throws.
                DatabaseManager.NotLoadLanguage = false;
            }

            Assert.Empty(SupersonicWisdomAPI.Instance.ReportedLevels);
        }
    }
}
