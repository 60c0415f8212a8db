/*
 * Builds one AudioSource per configured sound when it wakes, copying that sound's clip, volume,
 * pitch and loop onto it, then plays or stops those sources by name through a static Instance. A
 * separate source plays one-off clips with their own pitch and volume. While enabled it listens
 * for the dine-in order event and plays the sound named "Order". PlaySound and Stop depend on
 * Awake having created the sources first.
 */
using _Scripts.Helpers;
using Il2CppDummyDll;
using UnityEngine;

namespace _Scripts.Managers
{
	[Token(Token = "0x200002A")]
	public class AudioManager : MonoBehaviour
	{
		[Token(Token = "0x4000115")]
		[FieldOffset(Offset = "0x0")]
		public static AudioManager Instance;

		[Token(Token = "0x4000116")]
		[FieldOffset(Offset = "0xC")]
		public Sounds[] sounds;

		/// <summary>
		/// The clip StackingSystem plays when a stack is dropped.
		/// </summary>
		public AudioClip dropping;

		/// <summary>
		/// Plays the one-off clips of PlaySfx, apart from the named sounds.
		/// </summary>
		private AudioSource sfxSource;

		[Token(Token = "0x60000FA")]
		[Address(RVA = "0xBD5030", Offset = "0xBD5030", VA = "0xBD5030")]
		private void Awake()
		{
			// Instance is overwritten on every Awake, so the last manager to wake is the one all
			// callers reach.
			Instance = this;

			foreach (var sound in sounds)
			{
				// Each sound gets its own source on this GameObject, so several named sounds can
				// play at once and Stop halts just one; the settings are copied only here.
				sound.source = gameObject.AddComponent<AudioSource>();
				sound.source.clip = sound.clip;
				sound.source.volume = sound.volume;
				sound.source.pitch = sound.pitch;
				sound.source.loop = sound.loop;
			}

			// Kept apart from the named sources so the pitch PlaySfx sets never changes a named
			// sound.
			sfxSource = gameObject.AddComponent<AudioSource>();
		}

		[Token(Token = "0x60000FB")]
		[Address(RVA = "0xBD5094", Offset = "0xBD5094", VA = "0xBD5094")]
		private void OnEnable()
		{
			// Paired with the removal in OnDisable, so a disabled manager plays nothing for
			// orders.
			EventsManager.AddListener(GameEvents.DINE_IN_ORDER_PLACED, PlayOrderSfx);
		}

		[Token(Token = "0x60000FC")]
		[Address(RVA = "0xBD5238", Offset = "0xBD5238", VA = "0xBD5238")]
		private void OnDisable()
		{
			EventsManager.RemoveListener(GameEvents.DINE_IN_ORDER_PLACED, PlayOrderSfx);
		}

		[Token(Token = "0x60000FD")]
		[Address(RVA = "0xBD53DC", Offset = "0xBD53DC", VA = "0xBD53DC")]
		private void PlayOrderSfx()
		{
			PlaySound("Order");
		}

		[Token(Token = "0x60000FE")]
		[Address(RVA = "0xBC5748", Offset = "0xBC5748", VA = "0xBC5748")]
		public void PlaySound(string sound)
		{
			// An unknown name has already been warned about in FindSound, so nothing is played.
			var s = FindSound(sound);
			if (s == null)
				return;

			s.source.Play();
		}

		public void Stop(string sound)
		{
			var s = FindSound(sound);
			if (s == null)
				return;

			s.source.Stop();
		}

		public void PlaySfx(AudioClip clip, float pitch, float volume)
		{
			// The pitch stays on the shared source until the next PlaySfx call changes it.
			sfxSource.pitch = pitch;
			sfxSource.PlayOneShot(clip, volume);
		}

		/// <summary>
		/// An unknown name is reported as a warning and gives null.
		/// </summary>
		private Sounds FindSound(string sound)
		{
			// Array.Find returns the first match, so with duplicate names the earlier entry wins;
			// the comparison is exact and case-sensitive.
			var s = System.Array.Find(sounds, x => x.name == sound);
			if (s == null)
				Debug.LogWarning($"Sound: {sound} not found!");
			return s;
		}
	}
}
