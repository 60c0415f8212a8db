/*
 * Exercises BoardingManager, the tutorial's step machine, by setting steps directly or firing game
 * events. Each result is read from the mission text, the WaypointMarker and ArrowPointer targets,
 * the arrow and camera objects, the cash and the player's position. curStateIndex holds the
 * tutorial's progress, and SetState shows the pointers only when that index equals the step being
 * set. Host.Run and Host.Step advance the scene clock, so timed effects such as the arrow hiding
 * or the camera switching back can be checked.
 */
using _Scripts.Enumerators;
using _Scripts.Helpers;
using _Scripts.Managers;
using _Scripts.TestingFolder;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TutorialTests : SceneTest
    {
        /// <summary>
        /// Looked up on every access, because each test builds its own scene.
        /// </summary>
        private static BoardingManager tutorial => Find<BoardingManager>();
        private static Transform Waypoint => Find<WaypointMarker>().target;
        private static GameObject Arrow => Named("Arrow");

        [Fact]
        public void EachStepSetsItsMissionPointersCameraRewardAndSound()
        {
            tutorial.SetState(BoardingState.START);
            Assert.Equal("LET'S START!", Restaurant.MissionText.text);
            Assert.Equal(Named("OnBoard").transform, Waypoint);
            // START also fills the cash pile, leaving ten entries in cashMade.
            Assert.Equal(10, Named("CashPile").GetComponent<_Scripts.Systems.CashGenerationSystem>().cashMade.Count);
            // After 2.6 seconds the arrow has hidden itself.
            Host.Run(2.6f);
            Assert.False(Arrow.activeSelf);

            // DINECOUNTERUNLOCK plays the unlock sound, brings the cash to 1150 and aims both the
            // waypoint and the arrow at MachineUpgrade.
            var sound = Output(() => tutorial.SetState(BoardingState.DINECOUNTERUNLOCK));
            Assert.Contains("[audio] play Unlock", sound);
            Assert.Equal(1150, Cash);
            Assert.Equal("WAIT FOR CUSTOMERS TO ARRIVE", Restaurant.MissionText.text);
            Assert.Equal(Named("MachineUpgrade").transform, Waypoint);
            Assert.Equal(Named("MachineUpgrade").transform, Find<ArrowPointer>().target);
            Assert.True(Named("HighlightCamera").activeSelf);
            // The highlight camera is gone within 2.1 seconds and the arcade camera is active
            // again.
            Host.Run(2.1f);
            Assert.False(Named("HighlightCamera").activeSelf);
            Assert.True(Named("ArcadeCamera").activeSelf);

            // ONBOARD hides ExtraCounter and moves the player onto the OnBoard point; CLEANTABLES
            // shows the counter again.
            tutorial.SetState(BoardingState.ONBOARD);
            Assert.False(Named("ExtraCounter").activeSelf);
            Assert.Equal(Named("OnBoard").transform.position, Find<_Scripts.Systems.Player.PlayerMovement>().transform.position);
            tutorial.SetState(BoardingState.CLEANTABLES);
            Assert.True(Named("ExtraCounter").activeSelf);
            tutorial.SetState(BoardingState.FINISH);
            Assert.True(tutorial.tutorialCompleted);
        }

        [Fact]
        public void ThePointersShowOnlyWhenTheIndexEqualsTheStep()
        {
            Arrow.SetActive(false);
            tutorial.SetState(BoardingState.HRUNLOCK);
            // The index does not yet equal HRUNLOCK, so the arrow stays off.
            Assert.False(Arrow.activeSelf);

            tutorial.curStateIndex = (int) BoardingState.HRUNLOCK;
            tutorial.SetState(BoardingState.HRUNLOCK);
            Assert.True(Arrow.activeSelf);
            Assert.Equal(Named("HRUnlock").transform, Waypoint);

            // SetNextStateAs picks the next step from the unlock type: StorageWashers aims the
            // waypoint at Sink, and StorageCounters aims the arrow at Reception.
            tutorial.SetNextStateAs(UnlockType.StorageWashers);
            Assert.Equal(Named("Sink").transform, Waypoint);
            tutorial.SetNextStateAs(UnlockType.StorageCounters);
            Assert.Equal(Named("Reception").transform, Find<ArrowPointer>().target);
        }

        [Fact]
        public void AnOrderAtDineInTakeWaitsAndAServedCustomerAfterOnboardGoesToTrayPick()
        {
            tutorial.curStateIndex = (int) BoardingState.DINEINTAKE;
            tutorial.SetState(BoardingState.DINEINTAKE);
            // An order placed during DINEINTAKE moves the index to WAIT and clears the mission
            // text.
            EventsManager.FireEvent(GameEvents.DINE_IN_ORDER_PLACED);
            Assert.Equal((int) BoardingState.WAIT, tutorial.curStateIndex);
            Assert.Equal("", Restaurant.MissionText.text);

            tutorial.SetState(BoardingState.ONBOARD);
            // One step lets ONBOARD take hold before the serve event, which then advances the
            // index to TRAYPICK.
            Host.Step();
            EventsManager.FireEvent(GameEvents.CUSTOMER_SERVE);
            Assert.Equal((int) BoardingState.TRAYPICK, tutorial.curStateIndex);
            Assert.Equal("GRAB THE HOTDOG TO CUSTOMER!", Restaurant.MissionText.text);
        }

        [Fact]
        public void WhileTheTableTargetExistsThePointersStayOnItThenKeepTheStepsTarget()
        {
            var target = Named("TableUnlock");
            tutorial.SetState(BoardingState.HRUNLOCK);
            Host.Step();
            // While TableUnlock exists, the waypoint stays on it after a step even though the step
            // is HRUNLOCK.
            Assert.Same(target.transform, Waypoint);

            Object.Destroy(target);
            // Destroy takes effect only at the next step, so the step is set again after that.
            Host.Step();
            tutorial.SetState(BoardingState.HRUNLOCK);
            Host.Step();
            Assert.Equal("HRUnlock", Waypoint.name);
            Assert.Equal("HRUnlock", Find<ArrowPointer>().target.name);
        }
    }
}
