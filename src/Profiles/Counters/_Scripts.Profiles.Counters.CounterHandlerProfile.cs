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

		/// <summary>
		/// Runs before the first frame and after every Awake in the scene, so other managers have
		/// already initialised.
		/// </summary>
		[Token(Token = "0x60000E8")]
		[Address(RVA = "0xBD4408", Offset = "0xBD4408", VA = "0xBD4408")]
		private void Start()
		{
		}
	}
}
