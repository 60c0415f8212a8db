/*
 * Tests upgrade points the player pays into. The machine upgrade turns on the soup machine and
 * cuts its process delay. The reception upgrade raises a stored profit perk and drops cash notes,
 * and the item upgrade row has priced levels and ticks. Results are read from PlayerPrefs,
 * PrefsAccess, private fields through Host.Get and Host.Set, UI texts and fill amounts, and the
 * cash total.
 */
using _Scripts;
using _Scripts.Helpers;
using _Scripts.Managers;
using _Scripts.Profiles;
using _Scripts.Profiles.Upgrades;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class UpgradePointTests : SceneTest
    {
        [Fact]
        public void PayingTheMachineUpgradeActivatesTheSoupMachineRedrawsThePriceAndCutsTheDelay()
        {
            // Three seconds pay in all the cash: the delay is stored as 3, the lower price as 100,
            // and the new price lands between 100 and 149.
            StandAt("MachineUpgrade", 3);
            var point = Find<MachineUpgradeProfile>();
            Assert.True(Named("SoupPivot").activeSelf);
            Assert.Equal(3f, PlayerPrefs.GetFloat("SoupMachine_ProcessDelay"));
            Assert.Equal(100, PlayerPrefs.GetInt("SoupMachine_Lower"));
            Assert.InRange(Host.Get<int>(point, "upgradePrice"), 100, 149);
            Assert.Equal(0, Cash);
            // The expected fill is 40 over the redrawn price read from the private field.
            Assert.Equal(40f / Host.Get<int>(point, "upgradePrice"), Named("MachineFiller").GetComponent<UnityEngine.UI.Image>().fillAmount);
            Assert.Equal("UPGRADE", Named("MachinePrice").GetComponent<TMPro.TextMeshProUGUI>().text);
        }

        [Fact]
        public void TheMachineUpgradePointRemovesItselfAtTwoSecondsOrLess()
        {
            var point = Find<MachineUpgradeProfile>();
            // Raising speed to 3 brings the delay to 2, and the point destroys itself; Unity's ==
            // null is true for a destroyed object.
            Host.Set(point, "speed", 3f);
            StandAt("MachineUpgrade", 3);
            Assert.True(point == null);
            Assert.Equal(2f, PlayerPrefs.GetFloat("SoupMachine_ProcessDelay"));
        }

        [Fact]
        public void AReceptionUpgradeRaisesThePerkAndDropsNotesThatFlyToTheClosePlayer()
        {
            var extraCash = Named("ExtraCash").transform;
            // One profit increment stores 1 and drops 12 notes under ExtraCash.
            EventsManager.IncrementProfits();
            Assert.Equal(1, PrefsAccess.Instance.IntPrefs["ReceptionProfit"]);
            Assert.Equal(12, extraCash.childCount);

            StandAt("ReceptionUpgrade", 1);
            Assert.Equal(0, extraCash.childCount);
            EventsManager.IncrementProfits();
            // With the player still close, notes from the second increment also leave ExtraCash
            // within one second.
            Host.Run(1);
            Assert.Equal(2, PrefsAccess.Instance.IntPrefs["ReceptionProfit"]);
            Assert.Equal(0, extraCash.childCount);
        }

        [Fact]
        public void PurchaseUpgradeBuysTheNextLevelWhenAffordable()
        {
            // Starting from 100 cash, the first level costs 50, leaving 50; the price becomes 75
            // and the level stored is 2.
            Find<ItemUpgradeProfile>().PurchaseUpgrade();
            Assert.Equal(50, Cash);
            Assert.True(Named("Tick0").transform.GetChild(1).gameObject.activeSelf);
            Assert.False(Named("Tick0").transform.GetChild(0).gameObject.activeSelf);
            Assert.Equal("75", Named("ItemPrice").GetComponent<TMPro.TextMeshProUGUI>().text);
            Assert.Equal(2, PlayerPrefs.GetInt("Level_"));
            Assert.Equal(75, PlayerPrefs.GetInt("Price_"));
            Assert.Equal("to Lv.3", Named("ItemLevel").GetComponent<TMPro.TextMeshProUGUI>().text);

            Host.Reset();
            PlayerPrefs.SetInt("Level_", 2);
            Restaurant.Build();
            // A rebuild with Level_ set to 2 shows the first tick bought again.
            Host.Step();
            Assert.True(Named("Tick0").transform.GetChild(1).gameObject.activeSelf);
        }

        [Fact]
        public void PurchaseUpgradeRefusesWhenUnaffordableAndTheBlockerFollowsTheCash()
        {
            // 100 minus 80 leaves 20, below the 50 price, so Blocker shows; 30 more makes 50 and
            // hides it.
            Find<CashManager>().DecrementCashAmount(80);
            Assert.True(Named("Blocker").activeSelf);

            Assert.Contains("[audio] play Down", Output(Find<ItemUpgradeProfile>().PurchaseUpgrade));
            Assert.Equal(20, Cash);
            Assert.False(Named("Tick0").transform.GetChild(1).gameObject.activeSelf);

            Find<CashManager>().IncrementCash(30);
            Assert.False(Named("Blocker").activeSelf);
        }

        [Fact]
        public void AfterTheLastTickTheRowShowsMaxedAndBuysNoMore()
        {
            var row = Find<ItemUpgradeProfile>();
            Find<CashManager>().IncrementCash(1000);
            // With 1100 cash the first three purchases cost 50, 75 and 112; the fourth is refused,
            // and the level stops at 4.
            for (var i = 0; i < 4; i++)
                row.PurchaseUpgrade();

            Assert.Equal("MAXED", Named("ItemPrice").GetComponent<TMPro.TextMeshProUGUI>().text);
            Assert.Equal("MAXED", Named("ItemLevel").GetComponent<TMPro.TextMeshProUGUI>().text);
            Assert.Equal(1100 - 50 - 75 - 112, Cash);
            Assert.Equal(4, PlayerPrefs.GetInt("Level_"));
        }
    }
}
