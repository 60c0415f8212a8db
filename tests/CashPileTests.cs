/*
 * Checks the cash pile that boarding fills. Notes build up while the player is away, and standing
 * in the pile collects them and runs the cash-machine sound until the player leaves. AddCash
 * either pays for valid placed items or adds a small fixed amount.
 */
using _Scripts.Enumerators;
using _Scripts.Managers;
using _Scripts.Profiles;
using _Scripts.Systems;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CashPileTests : SceneTest
    {
        /// <summary>
        /// Counts live scene objects by their clone name, so only notes instantiated from the note
        /// prefab are counted.
        /// </summary>
        private static int Notes => Host.Objects.Count(o => o.name == "CashNote(Clone)");

        [Fact]
        public void ThePlayerCollectsTheNotesOnlyWhileInThePileAndLeavingStopsTheCashMachine()
        {
            var pile = Find<CashGenerationSystem>();
            Find<BoardingManager>().SetState(BoardingState.START);
            // Starting the boarding state fills the pile with ten notes at once, before any time
            // has run, and the mass starts at zero.
            Assert.Equal(10, pile.cashMade.Count);
            Assert.Equal(0, pile.accumulatedMass);

            Host.Run(10);
            // 150 is the starting 100 (see CashTests) plus 50 gained during the ten seconds away
            // from the pile.
            Assert.Equal(150, Cash);
            // Away from the pile: its ten notes and the one flying note of AddCashStack.
            Assert.Equal(11, Notes);

            var entered = Output(() => StandAt("CashPile", 1));
            // One second in the pile collects it: cash rises from 150 to 160 and cashMade empties,
            // while one or two notes may still be in the scene.
            Assert.Equal(160, Cash);
            Assert.Empty(pile.cashMade);
            Assert.InRange(Notes, 1, 2);
            Assert.Contains("[audio] play CashMachine", entered);
            Assert.Contains("[audio] stop CashMachine", Output(() => StandAt("OnBoard", 0.1f)));
        }

        [Fact]
        public void AddCashBuysEachValidPlacedItemWhenCashIsShortAndOtherwisePaysFive()
        {
            var items = Find<BuildManager>().itemsTransform;
            StackingInteraction Placed(bool invalid)
            {
                var item = new GameObject("Placed");
                item.transform.SetParent(items);
                var lightning = new GameObject("Lightning");
                lightning.SetActive(false);
                // Host.Set returns the component it was given, so the two private fields,
                // lightning and invalid, are set in one chained call.
                return Host.Set(Host.Set(item.AddComponent<StackingInteraction>(), "lightning", lightning), "invalid", invalid);
            }

            var valid = Placed(false);
            var invalid = Placed(true);
            valid.transform.localPosition = new Vector3(3, 0, 3);

            // AddCash(500) leaves cash at 90 instead of adding to it, turns on the invalid item's
            // lightning, and moves the valid item from (3,0,3) to a fixed local spot.
            Find<CashGenerationSystem>().AddCash(500);
            Host.Run(0.5f);
            Assert.Equal(90, Cash);
            Assert.True(Host.Get<GameObject>(invalid, "lightning").activeSelf);
            Assert.Equal(new Vector3(-0.14f, 0, -1.7f), valid.transform.localPosition);

            // With cash at 90 the same call only adds five: 90 + 5 = 95.
            Find<CashGenerationSystem>().AddCash(50);
            Assert.Equal(95, Cash);
        }
    }
}
