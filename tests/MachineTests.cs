/*
 * Checks the kitchen machines. The soup pot cooks only after its point is paid and stops at three
 * soups, and its upgrade speed-up is saved and reloaded. The sink washes while the player or a
 * bought worker is there, and the conveyor texture scrolls after MoveSetter. Several tests call
 * Host.Reset, set PlayerPrefs and then Restaurant.Build, so the rebuilt scene starts from those
 * saved values.
 */
using _Scripts;
using _Scripts.Helpers;
using _Scripts.Profiles;
using _Scripts.Profiles.Machines;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MachineTests : SceneTest
    {
        private static Transform Soups => Named("SoupStack").transform;

        [Fact]
        public void TheSoupMachineCooksOnceItsPointIsPaidUpToItsLimitAndAgainWhenASoupIsTaken()
        {
            Host.Run(2);
            Assert.Equal(0, Soups.childCount);
            // Two seconds at the upgrade point pay for it, and the first soup appears while the
            // cooking effect is on.
            StandAt("MachineUpgrade", 2);
            Assert.Equal(1, Soups.childCount);
            Assert.False(Named("MaxText").activeSelf);
            Assert.True(Named("SoupVfx").activeSelf);
            Host.Run(5);
            // Three soups fill the stack: MaxText appears and the effect stops. Child 1 sits at y
            // 0.5, compared to three decimals.
            Assert.Equal(3, Soups.childCount);
            Assert.Equal(2 * 0.25f, Soups.GetChild(1).localPosition.y, 3);
            Assert.True(Named("MaxText").activeSelf);
            Assert.False(Named("SoupVfx").activeSelf);

            // Taking the top soup hides MaxText within a second, and the pot refills to three 0.6
            // s later.
            Object.Destroy(Soups.GetChild(2).gameObject);
            Host.Run(1);
            Assert.Equal(2, Soups.childCount);
            Assert.False(Named("MaxText").activeSelf);
            Host.Run(0.6f);
            Assert.Equal(3, Soups.childCount);
        }

        [Fact]
        public void EachUpgradeSpeedsTheSoupMachineUpByWhatWasSaved()
        {
            var machine = Find<SoupMachineProfile>();
            Assert.False(machine.isMainMachineActive);
            machine.ActivateMainMachine();
            Assert.True(machine.isMainMachineActive);
            Assert.Equal(0.02f, PrefsAccess.Instance.FloatPrefs["SoupDecreasing1"], 4);
            // After activation, workingDelay is 1.5 (as the reload below shows). The upgrade takes
            // off the 0.02 saved so far, giving 1.48, and raises the saved amount to 0.04.
            machine.UpgradeTheItem();
            Assert.Equal(1.48f, Host.Get<float>(machine, "workingDelay"), 4);
            Assert.Equal(0.04f, PrefsAccess.Instance.FloatPrefs["SoupDecreasing1"], 4);

            machine.ActivateAdditionalMachine();
            Assert.True(Named("SecondPot").activeSelf);

            // A later load keeps the saved speed-up as it is.
            Host.Reset();
            PlayerPrefs.SetInt("SoupMachine1", 1);
            PlayerPrefs.SetFloat("SoupDecreasing1", 0.04f);
            Restaurant.Build();
            Find<SoupMachineProfile>().ActivateMainMachine();
            // Reloading with 0.04 saved keeps that value and leaves workingDelay at 1.5; the saved
            // amount is taken off only by an upgrade.
            Assert.Equal(0.04f, PrefsAccess.Instance.FloatPrefs["SoupDecreasing1"], 4);
            Assert.Equal(1.5f, Host.Get<float>(Find<SoupMachineProfile>(), "workingDelay"), 4);
        }

        [Fact]
        public void TheSinkWashesOneDirtyDishAtATimeWhileThePlayerStaysThere()
        {
            // 0.6 s at the sink washes one dish: one clean, two dirty left, the effect on, a
            // vibration, and the count saved under CleaningDishes1.
            var washing = Output(() => StandAt("Sink", 0.6f));
            Assert.Equal(1, Named("CleanStack").transform.childCount);
            Assert.Equal(2, Named("DirtyStack").transform.childCount);
            Assert.True(Named("SinkVfx").activeSelf);
            Assert.Contains("[device] vibrate", washing);
            Assert.Equal(1, PrefsAccess.Instance.IntPrefs["CleaningDishes1"]);

            // Once the player leaves, washing stops: the dirty stack stays at two and the effect
            // turns off.
            StandAt("OnBoard", 2);
            Assert.Equal(2, Named("DirtyStack").transform.childCount);
            Assert.False(Named("SinkVfx").activeSelf);
        }

        [Fact]
        public void ABoughtSinkWorkerKeepsOnlyItsAnimatorAndWashesAndTheTutorialsEndRestoresCleanDishes()
        {
            Host.Reset();
            PlayerPrefs.SetInt("Worker1", 1);
            PlayerPrefs.SetInt("CleaningDishes1", 2);
            Restaurant.Build();
            Host.Step();
            var worker = Named("SinkWorker");
            // With Worker1 bought, the sink worker loses its AI and vanity components but keeps a
            // running Animator, and the washing limit is saved as 5.
            Assert.Null(worker.GetComponent<AIProfile>());
            Assert.Null(worker.GetComponent<VanityControl>());
            Assert.True(worker.GetComponent<Animator>().enabled);
            Assert.True(Find<SinkMachineProfile>().hasWorker);
            Assert.Equal(5, PrefsAccess.Instance.IntPrefs["WashingLimit1"]);
            // The saved two clean dishes are not restored while the tutorial is unfinished; the
            // worker washes three within 1.6 s.
            Assert.Equal(0, Named("CleanStack").transform.childCount);
            Host.Run(1.6f);
            Assert.Equal(3, Named("CleanStack").transform.childCount);

            Host.Reset();
            PlayerPrefs.SetInt("tutorialCompleted", 1);
            PlayerPrefs.SetInt("CleaningDishes1", 2);
            PlayerPrefs.SetInt("WashingLimit1", 5);
            Restaurant.Build();
            Host.Step();
            Assert.Equal(5, PrefsAccess.Instance.IntPrefs["WashingLimit1"]);
            // With the tutorial completed, the two saved clean dishes are rebuilt at load, stacked
            // like the soups with child 1 at y 0.5.
            Assert.Equal(2, Named("CleanStack").transform.childCount);
            Assert.Equal(2 * 0.25f, Named("CleanStack").transform.GetChild(1).localPosition.y, 3);
        }

        [Fact]
        public void TheConveyorScrollsOnlyAfterMoveSetter()
        {
            var belt = Named("Conveyor").GetComponent<Renderer>();
            Host.Run(1);
            Assert.Equal(Vector2.zero, belt.material.mainTextureOffset);

            Find<TextureAnimate>().MoveSetter(true);
            Host.Run(1);
            // About one unit of x offset per second once scrolling starts, compared to one decimal
            // place, with y unchanged.
            Assert.Equal(1f, belt.material.mainTextureOffset.x, 1);
            Assert.Equal(0f, belt.material.mainTextureOffset.y);
        }
    }
}
