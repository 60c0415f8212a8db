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
        private static WorkerSystem[] Workers => Host.Objects.Where(o => o.activeInHierarchy)
            .Select(o => o.GetComponent<WorkerSystem>()).Where(w => w != null).ToArray();

        private static CounterHandlerProfile Counter(string name) => Named(name).GetComponent<CounterHandlerProfile>();

        [Fact]
        public void HiringSpawnsAWorkerAtTheNextSpawnPointUpToTheCap()
        {
            EventsManager.AddWorkerEvent();
            EventsManager.AddWorkerEvent();
            var worker = Workers.Single();
            Assert.Equal(Named("WorkerSpawn").transform.position, worker.transform.position);
            Assert.True(Counter("TrayCounter").isMarkedByAi);
        }

        [Fact]
        public void AWorkerWalksToItsCounterStartsItOnceAndDropsWhatItMade()
        {
            EventsManager.AddWorkerEvent();
            var printed = Output(() => Host.Run(7));
            var worker = Workers.Single();
            var grill = Counter("Grill");
            Assert.True(grill.workerHasStartedToWork);
            Assert.True(Vector3.Distance(worker.transform.position, grill.targetPosForWorkers.position) < 1);
            Assert.Contains("[audio] play Dropping", printed);
            Assert.Equal(0, worker.GetComponent<StackingSystem>().GetStackedItemsCount());

            var speed = worker.GetComponent<NavMeshAgent>().speed;
            EventsManager.IncrementSpeedWorker();
            Assert.Equal(speed + 1, worker.GetComponent<NavMeshAgent>().speed);
        }

        [Fact]
        public void ClaimsGiveNoCounterTwiceFallBackToTheTempTrayAndGiveNullWhenNoneIsFree()
        {
            var workers = Find<WorkersManager>();
            Assert.Equal(Counter("TrayCounter"), workers.CheckForTrayPicking());
            Assert.Contains("Error: No tray picking", Output(() => Assert.Null(workers.CheckForTrayPicking())));

            var temp = new GameObject("TempTray").AddComponent<CounterHandlerProfile>();
            temp.CounterType = CounterType.TrayPickingTemp;
            temp.stackingHandler = Named("TrayCounterStack").GetComponent<_Scripts.Profiles.StackingHandler>();
            Host.Step();
            Assert.Equal(temp, workers.CheckForTrayPicking());

            Assert.Equal(Counter("DropCounter"), workers.CheckForDineInCounter());
            Assert.Null(workers.CheckForDineInCounter());
            Assert.Equal(Counter("Grill"), workers.CheckForSoupMachine());
            Assert.Null(workers.CheckForSoupMachine());
            Assert.Null(workers.CheckForDriveThruCounter());
        }
    }
}
