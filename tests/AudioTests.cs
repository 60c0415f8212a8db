/*
 * Checks the audio manager through the "[audio]" lines it prints. A named sound starts and stops
 * its source, and a one-off clip and a placed dine-in order also play. An unknown name only prints
 * a warning.
 */
using _Scripts.Helpers;
using _Scripts.Managers;
using Xunit;

namespace Tests
{
    public class AudioTests : SceneTest
    {
        private static AudioManager Audio => AudioManager.Instance;

        [Fact]
        public void SoundsPlayAndStopByNameAndOneOffClipsAndOrdersPlayToo()
        {
            var unlock = System.Array.Find(Audio.sounds, s => s.name == "Unlock");
            Assert.Contains("[audio] play Unlock", Output(() => Audio.PlaySound("Unlock")));
            Assert.True(unlock.source.isPlaying);
            Audio.Stop("Unlock");
            Assert.False(unlock.source.isPlaying);

            Assert.Contains("[audio] play Dropping", Output(() => Audio.PlaySfx(Audio.dropping, 0.9f, 0.5f)));
            Assert.Contains("[audio] play Order", Output(() => EventsManager.FireEvent(GameEvents.DINE_IN_ORDER_PLACED)));
        }

        [Fact]
        public void AnUnknownSoundIsReportedAndNothingPlays()
        {
            // Equal on the trimmed text, not Contains, shows that the warning is all that was
            // printed, so no play line appeared.
            var printed = Output(() => Audio.PlaySound("Trumpet"));
            Assert.Equal("Warning: Sound: Trumpet not found!", printed.Trim());
        }
    }
}
