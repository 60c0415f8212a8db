/*
 * Serves dine-in customers on a timer: while a helper is present or the player stands at the food
 * stack, time builds up in LateUpdate, and every servingTime seconds a coroutine runs. The
 * coroutine takes the top food item, finds the seated customer whose order names that food, and
 * moves that food and a tray onto the customer. It then drops money and fires the serve events.
 * The customer list on DineInCustomerManager is shared state, and each serve removes the customer
 * it picks. UpgradeTheItem shortens the interval.
 */
using System.Collections;
using _Scripts.Managers;
using _Scripts.Systems;
using DG.Tweening;
using Il2CppDummyDll;
using UnityEngine;

namespace _Scripts.Profiles.Counters
{
	[Token(Token = "0x2000028")]
	public class ReceptionProfile : MonoBehaviour
	{
		[Token(Token = "0x4000107")]
		[FieldOffset(Offset = "0xC")]
		[SerializeField]
		private float servingTime;

		[Token(Token = "0x4000108")]
		[FieldOffset(Offset = "0x10")]
		[SerializeField]
		private GameObject helperObject;

		[Token(Token = "0x4000109")]
		[FieldOffset(Offset = "0x14")]
		public bool hasAHelper;

		[Token(Token = "0x400010B")]
		[FieldOffset(Offset = "0x1C")]
		public StackingHandler foodStack;

		[Token(Token = "0x400010C")]
		[FieldOffset(Offset = "0x20")]
		public StackingHandler trayStack;

		[Token(Token = "0x400010D")]
		[FieldOffset(Offset = "0x24")]
		public CashGenerationSystem cashGenerationSystem;

		[Token(Token = "0x400010E")]
		[FieldOffset(Offset = "0x28")]
		private float curTimer;

		[Token(Token = "0x400010F")]
		[FieldOffset(Offset = "0x2C")]
		private DineInCustomerManager dineInCustomerManager;

		[Token(Token = "0x60000EC")]
		[Address(RVA = "0xBD45AC", Offset = "0xBD45AC", VA = "0xBD45AC")]
		private void Awake()
		{
			// Looked up in Awake so it is ready before the first serve in LateUpdate.
			dineInCustomerManager = FindObjectOfType<DineInCustomerManager>();
		}

		[Token(Token = "0x60000ED")]
		[Address(RVA = "0xBD46E0", Offset = "0xBD46E0", VA = "0xBD46E0")]
		private void Start()
		{
			// Read only here, so changing hasAHelper later switches serving on or off but does not
			// show or hide the helper.
			helperObject.SetActive(hasAHelper);
		}

		[Token(Token = "0x60000EE")]
		[Address(RVA = "0xBD4740", Offset = "0xBD4740", VA = "0xBD4740")]
		private void LateUpdate()
		{
			// Serving runs only while a helper works here or the player stands at the food stack.
			if (!hasAHelper && !foodStack.isPlayerTriggering)
				return;

			// The early return leaves curTimer as it is, so a paused count resumes: with
			// servingTime 2, leaving at 1.5 s means serving comes 0.5 s after the player returns.
			curTimer += Time.deltaTime;
			if (curTimer < servingTime)
				return;

			// Reset to zero rather than reduced by servingTime, so any overshoot is dropped and at
			// most one serve starts per frame.
			curTimer = 0;
			ServeTheCustomer();
		}

		[Token(Token = "0x60000EF")]
		[Address(RVA = "0xBD47BC", Offset = "0xBD47BC", VA = "0xBD47BC")]
		private void ServeTheCustomer()
		{
			GiveToDineInCustomer(foodStack, trayStack);
		}

		[Token(Token = "0x60000F0")]
		[Address(RVA = "0xBD47E4", Offset = "0xBD47E4", VA = "0xBD47E4")]
		private void GiveToDineInCustomer(StackingHandler food, StackingHandler tray)
		{
			// The coroutine removes the customer and both items before its first wait, so a serve
			// started during the 0.25 s jump cannot pick them again.
			StartCoroutine(DroppingCoroutineDineIn(food, tray));
		}

		[Token(Token = "0x60000F1")]
		[Address(RVA = "0xBD4804", Offset = "0xBD4804", VA = "0xBD4804")]
		private IEnumerator DroppingCoroutineDineIn(StackingHandler food, StackingHandler tray)
		{
			// The top food and a tray go to the seated customer who ordered that food; with no such
			// customer the food stays.
			if (!dineInCustomerManager.HasCurrentCustomers() || food.grabbables.Count <= 0 || tray.grabbables.Count <= 0)
				yield break;

			var foodItem = food.GetLastSoupItem();
			// The order is the name of the builder's selectedType; if the food has no
			// SandwichBuilder, order is null.
			var order = foodItem.GetComponentInChildren<SandwichBuilder>()?.selectedType.ToString();
			// Find returns the first match, so of two customers with the same order, the one
			// earlier in the list is served first.
			var customer = dineInCustomerManager.sittingDineInCustomers.Find(c => c.customerOrderFood == order);
			if (customer == null)
				yield break;

			// Removed before the jump, so this customer is not matched by any later serve.
			dineInCustomerManager.sittingDineInCustomers.Remove(customer);
			var trayItem = tray.GetLastSoupItem();
			food.grabbables.Remove(foodItem);
			tray.grabbables.Remove(trayItem);

			// Both tweens last 0.25 s, with the food landing 0.25 above the tray; the wait below
			// matches that length, so parenting happens after they land.
			trayItem.DOJump(customer.stackPos.position, 1f, 1, 0.25f);
			foodItem.DOJump(customer.stackPos.position + Vector3.up * 0.25f, 1f, 1, 0.25f);
			yield return new WaitForSeconds(0.25f);

			trayItem.SetParent(customer.stackPos);
			foodItem.SetParent(customer.stackPos);
			trayItem.GetComponent<TrayProfile>()?.EnableCleanTray();
			// Setting foodItem is what lets the customer's MovingToTable step start the meal.
			customer.trayItem = trayItem;
			customer.foodItem = foodItem;
			customer.EnableIk();

			// Money and events come only after the items are handed over.
			cashGenerationSystem.DropMoney(true);
			EventsManager.FireEvent(GameEvents.CUSTOMER_SERVE);
			EventsManager.DineInCustomerServed();
		}

		[Token(Token = "0x60000F2")]
		[Address(RVA = "0xBD0CC8", Offset = "0xBD0CC8", VA = "0xBD0CC8")]
		public void UpgradeTheItem()
		{
			// Each upgrade cuts the interval by 10% of its current value, compounding: 2 s, then
			// 1.8 s, then 1.62 s.
			servingTime *= 0.9f;
		}
	}
}
