/*
 * Tests hiring and running workers. AddWorkerEvent spawns a WorkerSystem, which claims counters
 * and carries what the grill makes to the drop stack, while limit and speed upgrades change how it
 * works. WorkersManager's Check methods hand each counter out once and return null when none is
 * free. Workers filters the host's active objects for a WorkerSystem.
 */
using System.Linq;
using _Scripts.Managers;
using _Scripts.Profiles.Counters;
using _Scripts.Systems;
using _Scripts.Systems.Worker;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Tests
{
    public class WorkerTests : SceneTest
    {
        /// <summary>
        /// Only active objects count, so a worker that is disabled is not listed.
        /// </summary>
        private static WorkerSystem[] Workers => Host.Objects.Where(o => o.activeInHierarchy)
            .Select(o => o.GetComponent<WorkerSystem>()).Where(w => w != null).ToArray();

        private static CounterHandlerProfile Counter(string name) => Named(name).GetComponent<CounterHandlerProfile>();

        [Fact]
        public void HiringSpawnsAWorkerAtTheNextSpawnPointUpToTheCap()
        {
            EventsManager.AddWorkerEvent();
            // The second hire is past the cap, so exactly one worker exists; it stands at
            // WorkerSpawn and has claimed TrayCounter.
            EventsManager.AddWorkerEvent();
            var worker = Workers.Single();
            Assert.Equal(Named("WorkerSpawn").transform.position, worker.transform.position);
            Assert.True(Counter("TrayCounter").isMarkedByAi);
        }

        [Fact]
        public void AWorkerCarriesWhatItsCounterMakesToTheDropCounterTripAfterTrip()
        {
            EventsManager.AddWorkerEvent();
            // After six seconds the worker has started at the grill and holds one item, and the
            // drop stack is still empty.
            Host.Run(6);
            var worker = Workers.Single();
            var grill = Counter("Grill");
            var hands = worker.GetComponent<StackingSystem>();
            var drop = Named("DropStack").GetComponent<_Scripts.Profiles.StackingHandler>();
            Assert.True(grill.workerHasStartedToWork);
            Assert.Equal(1, hands.GetStackedItemsCount());
            Assert.Empty(drop.grabbables);

            // Three more seconds carry the item to the drop stack, where it is placed under
            // stackPos.
            Assert.Contains("[audio] play Dropping", Output(() => Host.Run(3)));
            Assert.Equal(0, hands.GetStackedItemsCount());
            Assert.Equal(drop.stackPos, drop.grabbables.Single().parent);

            // A limit upgrade with no tray counter free leaves the worker at its work.
            var printed = Output(() => { EventsManager.IncrementLimitWorker(); Host.Run(6); });
            Assert.DoesNotContain("Exception", printed);
            Assert.True(drop.grabbables.Count > 1);
            Assert.All(drop.grabbables, item => Assert.Equal(drop.stackPos, item.parent));

            var speed = worker.GetComponent<NavMeshAgent>().speed;
            EventsManager.IncrementSpeedWorker();
            // A speed upgrade adds exactly 1 to the agent's speed.
            Assert.Equal(speed + 1, worker.GetComponent<NavMeshAgent>().speed);
        }

        [Fact]
        public void ClaimsGiveNoCounterTwiceFallBackToTheTempTrayAndGiveNullWhenNoneIsFree()
        {
            var workers = Find<WorkersManager>();
            Assert.Equal(Counter("TrayCounter"), workers.CheckForTrayPicking());
            // A second claim on the tray counter returns null and prints an error.
            Assert.Contains("Error: No tray picking", Output(() => Assert.Null(workers.CheckForTrayPicking())));

            var temp = new GameObject("TempTray").AddComponent<CounterHandlerProfile>();
            temp.CounterType = CounterType.TrayPickingTemp;
            temp.stackingHandler = Named("TrayCounterStack").GetComponent<_Scripts.Profiles.StackingHandler>();
            // The temporary tray counter can be claimed once a step has passed after it is
            // created.
            Host.Step();
            Assert.Equal(temp, workers.CheckForTrayPicking());

            // Each counter is handed out once and then null is returned; this scene has no
            // drive-thru counter to hand out.
            Assert.Equal(Counter("DropCounter"), workers.CheckForDineInCounter());
            Assert.Null(workers.CheckForDineInCounter());
            Assert.Equal(Counter("Grill"), workers.CheckForSoupMachine());
            Assert.Null(workers.CheckForSoupMachine());
            Assert.Null(workers.CheckForDriveThruCounter());
        }
    }
}
