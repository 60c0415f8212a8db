using _Scripts.Helpers;
using Il2CppDummyDll;
using UnityEngine;

namespace _Scripts.Managers
{
	/// <summary>
	/// Plays sound effects by name from the sounds array.
	/// </summary>
	[Token(Token = "0x200002A")]
	public class AudioManager : MonoBehaviour
	{
		/// <summary>
		/// A single shared reference. Any code can assign it because the field is public and
		/// static.
		/// </summary>
		[Token(Token = "0x4000115")]
		[FieldOffset(Offset = "0x0")]
		public static AudioManager Instance;

		[Token(Token = "0x4000116")]
		[FieldOffset(Offset = "0xC")]
		public Sounds[] sounds;

		/// <summary>
		/// Awake runs before OnEnable and Start, so Instance can be set here before other scripts
		/// use it in their Start.
		/// </summary>
		[Token(Token = "0x60000FA")]
		[Address(RVA = "0xBD5030", Offset = "0xBD5030", VA = "0xBD5030")]
		private void Awake()
		{
		}

		[Token(Token = "0x60000FB")]
		[Address(RVA = "0xBD5094", Offset = "0xBD5094", VA = "0xBD5094")]
		private void OnEnable()
		{
		}

		[Token(Token = "0x60000FC")]
		[Address(RVA = "0xBD5238", Offset = "0xBD5238", VA = "0xBD5238")]
		private void OnDisable()
		{
		}

		[Token(Token = "0x60000FD")]
		[Address(RVA = "0xBD53DC", Offset = "0xBD53DC", VA = "0xBD53DC")]
		private void PlayOrderSfx()
		{
		}

		/// <summary>
		/// Takes the sound by its name as a string, so callers depend on the names set up in the
		/// Inspector.
		/// </summary>
		[Token(Token = "0x60000FE")]
		[Address(RVA = "0xBC5748", Offset = "0xBC5748", VA = "0xBC5748")]
		public void PlaySound(string sound)
		{
		}
	}
}
