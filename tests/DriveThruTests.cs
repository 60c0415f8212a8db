/*
 * Checks the drive-thru lane. Cars spawn on a timer up to two, a served car turns around and is
 * recycled at the bounds, and a car closes in on the one ahead more slowly. Car speed is read from
 * the private curSpeed field.
 */
using System.Linq;
using _Scripts.Managers;
using _Scripts.Profiles.Customers;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class DriveThruTests : SceneTest
    {
        private static DriveThruCustomerManager DriveThru => Find<DriveThruCustomerManager>();

        [Fact]
        public void CarsSpawnOnTheTimerUpToTheCapAndAServedCarTurnsAndIsDespawnedAtTheBounds()
        {
            // The first car appears by 3.1 s, and by 15.1 s there are two, both in the list and as
            // clones in the scene.
            Host.Run(3.1f);
            Assert.Single(DriveThru.cars);
            Host.Run(12);
            Assert.Equal(2, DriveThru.cars.Count);
            Assert.Equal(2, Host.Objects.Count(o => o.name == "Car(Clone)"));

            var first = DriveThru.cars[0];
            first.StartMoving();
            // 2.5 s after StartMoving, the front car has turned to face 180 degrees, while the
            // second stays more than 5 units behind it.
            Host.Run(2.5f);
            Assert.Equal(180f, first.transform.eulerAngles.y, 0);
            Assert.True(DriveThru.cars[1].transform.position.z < first.transform.position.z - 5);
            Host.Run(9);
            // After 9 s more the served car is switched off, removed from the list and has
            // isServed reset to false.
            Assert.False(first.gameObject.activeSelf);
            Assert.DoesNotContain(first, DriveThru.cars);
            Assert.False(first.isServed);
        }

        [Fact]
        public void ACarWithACarAheadSlowsDownAndSpeedsUpWhenClear()
        {
            // With startSystem off, only the cars placed here exist; the second car sits 2.5 units
            // ahead on z.
            DriveThru.startSystem = false;
            var car = Object.Instantiate(Named("Car").GetComponent<CarProfile>(), new Vector3(30, 0, -20), Quaternion.identity);
            // The first car gets one frame alone before the car ahead appears, so its starting
            // speed is read with a clear road.
            Host.Step();
            var ahead = Object.Instantiate(Named("Car"), new Vector3(30, 0, -17.5f), Quaternion.identity);
            var start = Host.Get<float>(car, "curSpeed");
            Host.Run(1);
            Assert.True(Host.Get<float>(car, "curSpeed") < start);

            Object.Destroy(ahead);
            var slowed = Host.Get<float>(car, "curSpeed");
            Host.Run(1);
            Assert.True(Host.Get<float>(car, "curSpeed") > slowed);
        }
    }
}
