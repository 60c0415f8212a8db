/*
 * Tests unlock spots that take cash while the player stands on them. A paid spot shows its object,
 * hides its filler and stores 1 under its PlayerPrefs key, and a rebuilt scene with that key
 * already set starts unlocked.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class UnlockTests : SceneTest
    {
        [Fact]
        public void PayingThePriceUnlocksTheTableAndANewStartShowsItUnlocked()
        {
            StandAt("TableUnlock", 2);
            Assert.True(Named("Table").activeSelf);
            Assert.False(Named("UnlockFiller").activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("1"));
            Assert.True(Cash < 100);

            // Host.Reset rebuilds from nothing, so the key is set again before Build to act as a
            // saved unlock.
            Host.Reset();
            PlayerPrefs.SetInt("1", 1);
            Restaurant.Build();
            Host.Step();
            Assert.True(Named("Table").activeSelf);
            Assert.False(Named("UnlockFiller").activeSelf);
        }

        [Fact]
        public void WithTooLittleCashNothingUnlocks()
        {
            StandAt("HRUnlock", 3);
            // Three seconds spend all the cash, yet the filler only reaches 0.1, HR stays hidden
            // and its key stays 0.
            Assert.Equal(0, Cash);
            Assert.Equal(0.1f, Named("HRFiller").GetComponent<Image>().fillAmount);
            Assert.False(Named("HR").activeSelf);
            Assert.Equal(0, PlayerPrefs.GetInt("2"));
        }
    }
}
