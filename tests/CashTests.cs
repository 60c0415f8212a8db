/*
 * Checks that CashManager starts at 100, that IncrementCash adds to it, and that an oversized
 * DecrementCashAmount clamps the total at 0, which the cash text also shows.
 */
using _Scripts.Managers;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CashTests : SceneTest
    {
        [Fact]
        public void CashStartsAtStartingCashChangesWithTheTextAndNeverGoesBelowZero()
        {
            var cash = Find<CashManager>();
            Assert.Equal(100, cash.GetTotalCash());

            cash.IncrementCash(50);
            Assert.Equal(150, Cash);
            cash.DecrementCashAmount(500);
            Assert.Equal(0, cash.GetTotalCash());
            Assert.Equal("0", Restaurant.CashText.text);
        }
    }
}
