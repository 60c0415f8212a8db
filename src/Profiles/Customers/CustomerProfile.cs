/*
 * Runs one dine-in customer's visit as a state machine stepped every Update. The customer waits at
 * the queue point and places its order once on arrival, goes to the table set by SetTableTarget,
 * and starts eating once ReceptionProfile has set foodItem. After mealEatingDelay it leaves trash
 * on the seat, hands movement to the NavMeshAgent to walk out, and is destroyed when it arrives.
 * Arrival in the queue and at the table is only a distance check against checkingDistance. While
 * waiting, an anger timer runs. The CUSTOMER_FOR_ANGER event plays anger particles and
 * BATCH_COMPLETED resets anger, and these reach every enabled customer.
 */
using _Scripts.Customers;
using _Scripts.Helpers;
using _Scripts.Managers;
using Il2CppDummyDll;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.AI;

namespace _Scripts.Profiles.Customers
{
	[Token(Token = "0x2000024")]
	public class CustomerProfile : CustomerBase
	{
		[Token(Token = "0x40000E6")]
		[FieldOffset(Offset = "0xC")]
		public bool isServed;

		[Token(Token = "0x40000E8")]
		[FieldOffset(Offset = "0x14")]
		[SerializeField]
		private NavMeshAgent agentSettings;

		[Token(Token = "0x40000E9")]
		[FieldOffset(Offset = "0x18")]
		public Animator customerAnim;

		[Token(Token = "0x40000EA")]
		[FieldOffset(Offset = "0x1C")]
		[SerializeField]
		private float moveSpeed;

		[Token(Token = "0x40000EB")]
		[FieldOffset(Offset = "0x20")]
		[SerializeField]
		private float checkingDistance;

		[Token(Token = "0x40000EC")]
		[FieldOffset(Offset = "0x24")]
		[SerializeField]
		private float mealEatingDelay;

		[Token(Token = "0x40000ED")]
		[FieldOffset(Offset = "0x28")]
		[SerializeField]
		private float chaosDelay;

		[Token(Token = "0x40000EE")]
		[FieldOffset(Offset = "0x2C")]
		[SerializeField]
		private Transform exitingPos;

		[Token(Token = "0x40000EF")]
		[FieldOffset(Offset = "0x30")]
		[SerializeField]
		private Transform tablePos;

		[Token(Token = "0x40000F0")]
		[FieldOffset(Offset = "0x34")]
		[SerializeField]
		private FullBodyBipedIK ik;

		[Token(Token = "0x40000F1")]
		[FieldOffset(Offset = "0x38")]
		[SerializeField]
		private ParticleSystem[] angryParticles;

		[Token(Token = "0x40000F2")]
		[FieldOffset(Offset = "0x3C")]
		public Transform stackPos;

		[Token(Token = "0x40000F3")]
		[FieldOffset(Offset = "0x40")]
		public Transform trayItem;

		[Token(Token = "0x40000F4")]
		[FieldOffset(Offset = "0x44")]
		public Transform foodItem;

		[Token(Token = "0x40000F5")]
		[FieldOffset(Offset = "0x48")]
		[SerializeField]
		private Vector3 reachingOffset;

		[Token(Token = "0x40000F6")]
		[FieldOffset(Offset = "0x54")]
		[SerializeField]
		private GameObject trashPrefab;

		/// <summary>
		/// Animator parameter ids, hashed once in the static constructor so each SetBool or
		/// SetTrigger call skips string hashing.
		/// </summary>
		[Token(Token = "0x40000F7")]
		[FieldOffset(Offset = "0x0")]
		private static readonly int Move;

		[Token(Token = "0x40000F8")]
		[FieldOffset(Offset = "0x4")]
		private static readonly int Sit;

		[Token(Token = "0x40000F9")]
		[FieldOffset(Offset = "0x8")]
		private static readonly int Stand;

		/// <summary>
		/// Set only in SetTableTarget; FinishedMeal needs it, and the meal is reached only through
		/// MovingToTable, which SetTableTarget sets.
		/// </summary>
		[Token(Token = "0x40000FA")]
		[FieldOffset(Offset = "0x58")]
		private SittingPoint sittingPoint;

		/// <summary>
		/// Meal time so far, zeroed when the meal starts.
		/// </summary>
		[Token(Token = "0x40000FB")]
		[FieldOffset(Offset = "0x5C")]
		private float curTimer;

		/// <summary>
		/// One counter for both the queue wait and the table wait, zeroed when a table is assigned
		/// and by ResetAnger.
		/// </summary>
		[Token(Token = "0x40000FC")]
		[FieldOffset(Offset = "0x60")]
		private float timerForChaos;

		[Token(Token = "0x40000FD")]
		[FieldOffset(Offset = "0x64")]
		private bool isSelected;

		/// <summary>
		/// Latch so one wait plays the anger particles once rather than every frame.
		/// </summary>
		[Token(Token = "0x40000FE")]
		[FieldOffset(Offset = "0x65")]
		private bool isAngry;

		/// <summary>
		/// Where the customer is in its visit; StateCheckingSystem runs the matching step.
		/// </summary>
		private enum CustomerState
		{
			ReachingCounter,
			ReachedCounter,
			MovingToTable,
			HavingMeal,
			Leaving
		}

		private CustomerState state;

		[Token(Token = "0x60000D3")]
		[Address(RVA = "0xBD2E34", Offset = "0xBD2E34", VA = "0xBD2E34")]
		private void OnEnable()
		{
			// These events reach every enabled customer, whatever its state or isAngry value.
			EventsManager.AddListener(GameEvents.CUSTOMER_FOR_ANGER, PlayRandomAngerParticles);
			EventsManager.AddListener(GameEvents.BATCH_COMPLETED, ResetAnger);
		}

		[Token(Token = "0x60000D4")]
		[Address(RVA = "0xBD2F98", Offset = "0xBD2F98", VA = "0xBD2F98")]
		private void OnDisable()
		{
			EventsManager.RemoveListener(GameEvents.CUSTOMER_FOR_ANGER, PlayRandomAngerParticles);
			EventsManager.RemoveListener(GameEvents.BATCH_COMPLETED, ResetAnger);
		}

		[Token(Token = "0x60000D5")]
		[Address(RVA = "0xBD30FC", Offset = "0xBD30FC", VA = "0xBD30FC")]
		private void ResetAnger()
		{
			isAngry = false;
			timerForChaos = 0;
			// Every anger particle system is stopped, not just the one that was played.
			foreach (var particle in angryParticles)
				particle.Stop();
		}

		[Token(Token = "0x60000D6")]
		[Address(RVA = "0xBD31E0", Offset = "0xBD31E0", VA = "0xBD31E0")]
		private void Start()
		{
			// The queue and seat walks are tweened by DineInCustomerManager; the agent only takes
			// the customer out.
			agentSettings.enabled = false;
			// The speed is set now, but it only matters once FinishedMeal enables the agent.
			agentSettings.speed = moveSpeed;
			state = CustomerState.ReachingCounter;
			customerAnim.SetBool(Move, true);
		}

		[Token(Token = "0x60000D7")]
		[Address(RVA = "0xBD32AC", Offset = "0xBD32AC", VA = "0xBD32AC")]
		private void Update()
		{
			StateCheckingSystem();
		}

		[Token(Token = "0x60000D8")]
		[Address(RVA = "0xBD33A8", Offset = "0xBD33A8", VA = "0xBD33A8")]
		private void LateUpdate()
		{
		}

		[Token(Token = "0x60000D9")]
		[Address(RVA = "0xBD33AC", Offset = "0xBD33AC", VA = "0xBD33AC")]
		private void StateCheckingSystem()
		{
			switch (state)
			{
				case CustomerState.ReachingCounter:
					ReachingCounter();
					break;
				case CustomerState.ReachedCounter:
					ReachedCounter();
					break;
				case CustomerState.MovingToTable:
					MovingToTable();
					break;
				case CustomerState.HavingMeal:
					HavingMeal();
					break;
				case CustomerState.Leaving:
					// Leaving ends when the agent's remaining path is within checkingDistance, and
					// the whole customer object is destroyed.
					if (agentSettings.remainingDistance <= checkingDistance)
						Destroy(gameObject);
					break;
			}
		}

		[Token(Token = "0x60000DA")]
		[Address(RVA = "0xBD3454", Offset = "0xBD3454", VA = "0xBD3454")]
		private void ReachingCounter()
		{
			// A straight-line check: with checkingDistance 0.5, a customer 0.6 away keeps waiting
			// in this state.
			if (Vector3.Distance(transform.position, reachedPoint.position) > checkingDistance)
				return;

			customerAnim.SetBool(Move, false);
			// The order is placed once, on the first arrival in the queue.
			if (orderId < 0)
				OrderSpawnerSystem.Instance.SpawnDineInOrder(this);
			// Another arrival at the queue point does not place a second order, because of the
			// orderId check.
			state = CustomerState.ReachedCounter;
		}

		[Token(Token = "0x60000DB")]
		[Address(RVA = "0xBD35CC", Offset = "0xBD35CC", VA = "0xBD35CC")]
		private void ReachedCounter()
		{
			WaitForChaos();
			// The walk animation follows the distance, so it shows while the queue point moves the
			// customer and stops once it is close again.
			customerAnim.SetBool(Move, Vector3.Distance(transform.position, reachedPoint.position) > checkingDistance);
		}

		[Token(Token = "0x60000DC")]
		[Address(RVA = "0xBD369C", Offset = "0xBD369C", VA = "0xBD369C")]
		private void MovingToTable()
		{
			if (Vector3.Distance(transform.position, tablePos.position) > checkingDistance)
			{
				customerAnim.SetBool(Move, true);
				return;
			}

			customerAnim.SetBool(Move, false);
			customerAnim.SetBool(Sit, true);

			// Seated, it waits for the tray.
			if (foodItem != null)
			{
				SetStateToServing();
				return;
			}

			// The wait for food restarts the anger count from zero, since SetTableTarget cleared
			// it; isAngry is not cleared there, so a customer already angry in the queue plays no
			// second burst.
			WaitForChaos();
		}

		/// <summary>
		/// Waiting longer than chaosDelay, in the queue or at the table, makes the customer angry once.
		/// </summary>
		private void WaitForChaos()
		{
			// Counts every waiting frame: with chaosDelay 10, the first frame at or past 10 s sets
			// the latch.
			timerForChaos += Time.deltaTime;
			if (!isAngry && timerForChaos >= chaosDelay)
			{
				isAngry = true;
				PlayRandomAngerParticles();
			}
		}

		[Token(Token = "0x60000DD")]
		[Address(RVA = "0xBD3B58", Offset = "0xBD3B58", VA = "0xBD3B58")]
		private void HavingMeal()
		{
			// FinishedMeal switches the state to Leaving, so this step stops running and the meal
			// ends once.
			curTimer += Time.deltaTime;
			if (curTimer >= mealEatingDelay)
				FinishedMeal();
		}

		[Token(Token = "0x60000DE")]
		[Address(RVA = "0xBD3FBC", Offset = "0xBD3FBC", VA = "0xBD3FBC")]
		private void FinishedMeal()
		{
			// The meal leaves trash on the seat's stack, which marks the table for cleaning.
			var trash = Instantiate(trashPrefab, stackPos.position, Quaternion.identity).transform;
			// Added both to the stack and to its grabbables list, as the counters do with the
			// items they make.
			sittingPoint.stackingHandler.AddToStack(trash);
			sittingPoint.stackingHandler.grabbables.Add(trash);
			// Frees the seat for the next customer before this one walks away.
			sittingPoint.EmptyTheSpot();
			sittingPoint.curCustomer = null;

			// The tray stays on the table marked dirty, while the food is destroyed.
			if (trayItem != null)
				trayItem.GetComponent<TrayProfile>()?.EnableDirtyTray();
			if (foodItem != null)
				Destroy(foodItem.gameObject);

			// Undoes the Add in SetStateToServing.
			DiningOrderManager.Instance.eatingCustomers.Remove(this);
			EventsManager.FireEvent(GameEvents.CUSTOMER_FOOD_EATEN);

			customerAnim.SetBool(Sit, false);
			customerAnim.SetTrigger(Stand);
			customerAnim.SetBool(Move, true);
			// Enabled only now, so the agent does not move the customer during the earlier,
			// tween-driven walks.
			agentSettings.enabled = true;
			agentSettings.destination = exitingPos.position;
			state = CustomerState.Leaving;
		}

		[Token(Token = "0x60000DF")]
		[Address(RVA = "0xBD40D4", Offset = "0xBD40D4", VA = "0xBD40D4")]
		public void SetReachingAndLeavingPos(Vector3 offsetToReach, Transform exitPos)
		{
			// The given vector becomes the world position of reachedPoint, the target both queue
			// steps measure against.
			reachingOffset = offsetToReach;
			reachedPoint.position = offsetToReach;
			exitingPos = exitPos;
		}

		[Token(Token = "0x60000E0")]
		[Address(RVA = "0xBD41F8", Offset = "0xBD41F8", VA = "0xBD41F8")]
		public void SetTableTarget(Transform target)
		{
			// The seat is claimed before the customer walks there.
			tablePos = target;
			sittingPoint = target.GetComponent<SittingPoint>();
			sittingPoint.UseTheSpot();
			sittingPoint.curCustomer = this;
			isSelected = true;
			timerForChaos = 0;
			// From here the queue steps stop and MovingToTable runs the wait.
			state = CustomerState.MovingToTable;
		}

		[Token(Token = "0x60000E2")]
		[Address(RVA = "0xBD4314", Offset = "0xBD4314", VA = "0xBD4314")]
		private void SetStateToServing()
		{
			isServed = true;
			curTimer = 0;
			// Announces the customer as eating until FinishedMeal removes it.
			DiningOrderManager.Instance.eatingCustomers.Add(this);
			state = CustomerState.HavingMeal;
		}

		[Token(Token = "0x60000E3")]
		[Address(RVA = "0xBC74E8", Offset = "0xBC74E8", VA = "0xBC74E8")]
		public void EnableIk()
		{
			// Turned on by ReceptionProfile after the tray and food are parented to stackPos.
			ik.enabled = true;
		}

		[Token(Token = "0x60000E4")]
		[Address(RVA = "0xBD3328", Offset = "0xBD3328", VA = "0xBD3328")]
		public void PlayRandomAngerParticles()
		{
			// Random.Range(0, 0) returns 0, which would index past an empty array.
			if (angryParticles.Length == 0)
				return;

			angryParticles[Random.Range(0, angryParticles.Length)].Play();
		}

		[Token(Token = "0x60000E5")]
		[Address(RVA = "0xBD3174", Offset = "0xBD3174", VA = "0xBD3174")]
		public void StopAllAnim()
		{
			// Clears both bools and all anger, but leaves the state and timers of the visit
			// unchanged.
			customerAnim.SetBool(Move, false);
			customerAnim.SetBool(Sit, false);
			ResetAnger();
		}

		[Token(Token = "0x60000E7")]
		[Address(RVA = "0xBD4328", Offset = "0xBD4328", VA = "0xBD4328")]
		static CustomerProfile()
		{
			// The strings must match the Animator's parameter names, or the ids refer to no
			// parameter.
			Move = Animator.StringToHash("move");
			Sit = Animator.StringToHash("sit");
			Stand = Animator.StringToHash("stand");
		}
	}
}
