/*
 * Checks the player and the scene helpers around it. Joystick input is turned 45 degrees for the
 * isometric view and drives both movement and the move animation, and a pop-up freezes movement
 * while a speed upgrade raises it. Counters, upgrade panels, effects, pointers, cameras and
 * upgrade ticks are also checked, each through the state it leaves in the scene.
 */
using _Scripts.Enumerators;
using _Scripts.Helpers;
using _Scripts.Managers;
using _Scripts.Profiles.ProductProfiles;
using _Scripts.Systems.Player;
using Cinemachine;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PlayerTests : SceneTest
    {
        /// <summary>
        /// Both helpers look the player up again on each use, so they follow the scene after any
        /// reset.
        /// </summary>
        private static Transform Player => Find<PlayerMovement>().transform;
        private static float MoveAnim => Find<PlayerMovement>().GetComponent<Animator>().GetFloat("move");

        [Fact]
        public void TheJoystickTurnedFortyFiveDegreesWalksThePlayerAndLettingGoStopsIt()
        {
            Walk(0, 1, 1);
            // Joystick (0,1) held for 1 s moves diagonally in world space: 3.5 on both x and z,
            // compared after rounding to whole numbers, is about 4.95 units in total.
            Assert.Equal(3.5f, Player.position.x, 0);
            Assert.Equal(3.5f, Player.position.z, 0);
            var stopped = Player.position;

            Walk(0, 0, 1);
            Assert.Equal(stopped, Player.position);
            Assert.Equal(0f, MoveAnim);
        }

        [Fact]
        public void TheIsoTurnIsFortyFiveDegreesAndTheMoveAnimationClimbsFromTwoToFive()
        {
            // ToIso turns (0,0,1) by 45 degrees about y, splitting it into about 0.707 on x and z,
            // which is one over the square root of two.
            var iso = new Vector3(0, 0, 1).ToIso();
            Assert.Equal(0.707f, iso.x, 3);
            Assert.Equal(0.707f, iso.z, 3);

            Restaurant.Joystick.Direction = new Vector2(1, 0);
            Host.Step();
            // The move parameter starts just above 2 on the first frame of input and climbs to 5
            // within two seconds.
            Assert.InRange(MoveAnim, 2f, 2.1f);
            Host.Run(2);
            Assert.Equal(5f, MoveAnim);
        }

        [Fact]
        public void APopUpOrACounterStopsThePlayerAndResumingAppliesTheSpeedUpgrade()
        {
            var popUp = new GameObject("ProfitPopUp").AddComponent<ProfitPopUpScript>();
            Walk(0, 1, 1);
            // While a ProfitPopUpScript exists the joystick is ignored, so the player stays within
            // 0.2 of the origin.
            Assert.True(Player.position.magnitude < 0.2f);

            Object.Destroy(popUp.gameObject);
            Host.Step();
            EventsManager.IncrementSpeedPlayer();
            Walk(0, 1, 1);
            // After the pop-up is gone and the speed is upgraded, one second of walking covers
            // about 7 units instead of about 5.
            Assert.Equal(7f, Player.position.magnitude, 0);

            var counter = new GameObject("Counter");
            counter.AddComponent<BoxCollider>().isTrigger = true;
            Host.Set(counter.AddComponent<CounterHandler>(), "resourceType", ResourceType.Coffee);
            // A trigger counter placed on the player raises OnPlayerHandlingCounter with its
            // resource type within one step.
            counter.transform.position = Player.position;
            var handled = ResourceType.None;
            void Handle(ResourceType type) => handled = type;
            CounterHandler.OnPlayerHandlingCounter += Handle;
            Host.Step();
            // The handler is removed straight away, because a static event would otherwise keep it
            // across tests.
            CounterHandler.OnPlayerHandlingCounter -= Handle;
            Assert.Equal(ResourceType.Coffee, handled);
        }

        [Fact]
        public void EnteringAResourceAreaShowsItsPanelAndClosingHidesBoth()
        {
            var player = Named("PlayerPanel").GetComponent<CanvasGroup>();
            var worker = Named("WorkerPanel").GetComponent<CanvasGroup>();
            EventsManager.EnterResourceArea(ResourceType.Bread);
            // An area other than Player or Worker shows neither panel.
            Assert.Equal(0f, player.alpha + worker.alpha);

            EventsManager.EnterResourceArea(ResourceType.Player);
            Assert.True(player.alpha == 1 && player.interactable && player.blocksRaycasts);
            EventsManager.EnterResourceArea(ResourceType.Worker);
            Assert.Equal(1f, worker.alpha);

            // Closing hides both panels and stops them taking input or blocking raycasts.
            EventsManager.CloseUpgradePanel();
            Assert.False(player.interactable || worker.interactable || player.blocksRaycasts);
            Assert.Equal(0f, player.alpha + worker.alpha);
        }

        [Fact]
        public void EventsWithoutListenersDoNothing()
        {
            // After the reset no listeners are attached, and the test passes as long as none of
            // these calls throws.
            Host.Reset();
            EventsManager.DineInCustomerServed();
            EventsManager.DriveThruCustomerServed();
            EventsManager.AddWorkerEvent();
            EventsManager.IncrementLimitWorker();
            EventsManager.FireEvent(GameEvents.CUSTOMER_SERVE);
        }

        [Fact]
        public void EffectsPlayAtTheirSpotAndPointersTurnTowardTheirTargets()
        {
            var vfx = Named("UnlockVfx").GetComponent<ParticleSystem>();
            vfx.Emit(5);
            Find<ParticleManager>().PlayUnlockVfxAt(new Vector3(1, 2, 3));
            // Playing at a spot clears the five emitted particles, restarts the system and moves
            // it there.
            Assert.True(vfx.isPlaying && vfx.particleCount == 0);
            Assert.Equal(new Vector3(1, 2, 3), vfx.transform.position);

            var arrow = Find<ArrowPointer>();
            arrow.target = Named("HRUnlock").transform;
            Host.Step();
            // The arrow turns toward HRUnlock level: yaw 270 with no pitch.
            Assert.Equal(270f, arrow.transform.eulerAngles.y, 0);
            Assert.Equal(0f, arrow.transform.eulerAngles.x, 0);

            var sign = new GameObject("Sign");
            sign.transform.position = new Vector3(0, 5, 0);
            Host.Set(sign.AddComponent<CameraLook>(), "mainCam", Named("Main Camera").transform);
            Host.Step();
            // The sign at height 5 faces the camera by yaw alone, 180 degrees with zero pitch.
            Assert.Equal(180f, sign.transform.eulerAngles.y, 0);
            Assert.Equal(0f, sign.transform.eulerAngles.x, 0);

            Find<CameraChanger>().EnableHighLightCamera(true, Player);
            // Enabling the highlight camera switches off the arcade one and makes the highlight
            // camera follow the player.
            Assert.True(Named("HighlightCamera").activeSelf && !Named("ArcadeCamera").activeSelf);
            Assert.Equal(Player, Named("HighlightCamera").GetComponent<CinemachineVirtualCamera>().Follow);

            Named("Tick2").GetComponent<UpgradeTick>().DoneUpgrade();
            // DoneUpgrade shows the tick's Done child and hides Pending; a name without '/' finds
            // a direct child.
            Assert.True(Named("Tick2").transform.Find("Done").gameObject.activeSelf);
            Assert.False(Named("Tick2").transform.Find("Pending").gameObject.activeSelf);
        }
    }
}
