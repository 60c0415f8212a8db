using System.Collections;
using _Scripts.Enumerators;
using _Scripts.Managers;
using Il2CppDummyDll;
using UnityEngine;

namespace _Scripts.Profiles.Counters
{
	/// <summary>
	/// Counter component that exposes a pivot transform and a stacking handler to other scripts.
	/// </summary>
	[Token(Token = "0x2000025")]
	public class CounterHandlerProfile : MonoBehaviour
	{
		[Token(Token = "0x4000100")]
		[FieldOffset(Offset = "0x10")]
		public Transform pivotPos;

		/// <summary>
		/// This is a public flag, so any script can read or change it, and nothing here guards
		/// against two writers.
		/// </summary>
		[Token(Token = "0x4000101")]
		[FieldOffset(Offset = "0x14")]
		public bool isMarkedByAi;

		[Token(Token = "0x4000102")]
		[FieldOffset(Offset = "0x18")]
		public StackingHandler stackingHandler;

		[Token(Token = "0x4000103")]
		[FieldOffset(Offset = "0x1C")]
		private WorkersManager workersManager;

		public CounterType CounterType;
		public ResourceType curResourceType;
		public AssemblyType assemblyType;
		public Transform targetPosForWorkers;
		public bool workerHasStartedToWork;

		/// <summary>
		/// What the counter makes, one every workInterval once a worker has started it.
		/// </summary>
		[SerializeField] private GameObject itemPrefab;
		[SerializeField] private float workInterval;

		/// <summary>
		/// Runs before the first frame and after every Awake in the scene, so other managers have
		/// already initialised.
		/// </summary>
		[Token(Token = "0x60000E8")]
		[Address(RVA = "0xBD4408", Offset = "0xBD4408", VA = "0xBD4408")]
		private void Start()
		{
			workersManager = FindObjectOfType<WorkersManager>();
			workersManager.AddNewCounter(this);
		}

		/// <summary>
		/// Busy once a worker has claimed it or its work is running.
		/// </summary>
		public bool IsBusy()
		{
			return isMarkedByAi || workerHasStartedToWork;
		}

		public void SetWorker(bool hasWorker)
		{
			isMarkedByAi = hasWorker;
		}

		public IEnumerator Assembly()
		{
			return Produce();
		}

		public IEnumerator AddCups()
		{
			return Produce();
		}

		public IEnumerator StartProcessing()
		{
			return Produce();
		}

		/// <summary>
		/// Puts a new item on the stack every workInterval while a worker has the counter; each
		/// one is a stock update.
		/// </summary>
		private IEnumerator Produce()
		{
			while (isMarkedByAi)
			{
				yield return new WaitForSeconds(workInterval);

				var item = Instantiate(itemPrefab, pivotPos.position, Quaternion.identity).transform;
				stackingHandler.AddToStack(item);
				stackingHandler.grabbables.Add(item);
				GameMediator.Instance._actions.StockUpdateAction?.Invoke();
			}
		}
	}
}
