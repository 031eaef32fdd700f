using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace Dungeons
{
    // Manages all the sounds & songs in the game.
    public static class SoundManager
    {
        private static SoundEffect playerShot;
        private static SoundEffect enemyShot;
        private static SoundEffect playerGotHit;
        private static SoundEffect enemyDies;
        private static SoundEffect openChest;

        private static Song jalranoMusic;

        // Loads all the sounds when game starts.
        public static void Initialize(ContentManager content)
        {
            // One failed load leaves every later asset in this block null; the Play methods then
            // throw and their catch swallows it, so those sounds stay silent.
            try
            {
                playerShot = content.Load<SoundEffect>("Sounds\\playerShot");
                enemyShot = content.Load<SoundEffect>("Sounds\\enemyShot");
                playerGotHit = content.Load<SoundEffect>("Sounds\\playerGotHit");
                enemyDies = content.Load<SoundEffect>("Sounds\\enemyDies");
                openChest = content.Load<SoundEffect>("Sounds\\openChest");

                jalranoMusic = content.Load<Song>("Sounds\\ShootingGallery");
                // Set here so background music loops whenever PlayJalranoMusic starts it.
                MediaPlayer.IsRepeating = true;
            }
            catch
            {
                // Could not load sound; do not terminate game.
            }
        }

        // Plays player shooting sound.
        public static void PlayPlayerShot()
        {
            try
            {
                // Mute is read on every call, so toggling the option takes effect immediately
                // without reloading sounds.
                if (Game1.Option.IsMuteAll == false)
                {
                    playerShot.Play();
                }
            }
            catch
            {
                // Could not play sound; do not terminate game.
            }
        }

        // Plays enemyshooting sound.
        public static void PlayEnemyShot()
        {
            try
            {
                if (Game1.Option.IsMuteAll == false)
                {
                    enemyShot.Play();
                }
            }
            catch
            {
                // Could not play sound; do not terminate game.
            }
        }

        // Play player getting hit sound.
        public static void PlayPlayerGotHit()
        {
            try
            {
                if (Game1.Option.IsMuteAll == false)
                {
                    playerGotHit.Play();
                }
            }
            catch
            {
                // Could not play sound; do not terminate game.
            }
        }

        // Play enemy dying sound.
        public static void PlayEnemyDies()
        {
            try
            {
                if (Game1.Option.IsMuteAll == false)
                {
                    enemyDies.Play();
                }
            }
            catch
            {
                // Could not play sound; do not terminate game.
            }
        }

        // Play chest opening sound.
        public static void PlayOpenChest()
        {
            try
            {
                if (Game1.Option.IsMuteAll == false)
                {
                    openChest.Play();
                }
            }
            catch
            {
                // Could not play sound; do not terminate game.
            }
        }

        // play jalrano's music.
        public static void PlayJalranoMusic()
        {
            try
            {
                // Music needs both sound unmuted and IsSolvaVia enabled; either one being off skips
                // playback.
                if (Game1.Option.IsMuteAll == false && Game1.Option.IsSolvaVia == true)
                {
                    MediaPlayer.Play(jalranoMusic);
                }
            }
            catch
            {
                // Could not play sound; do not terminate game.
            }
        }

        // Stop jalrano's music.
        public static void StopJalranoMusic()
        {
            try
            {
                // Not tied to the options as Play is, so music started before they changed still
                // stops.
                MediaPlayer.Stop();
            }
            catch
            {
                // Could not play sound; do not terminate game.
            }
        }

        // Pause jalrano's music.
        public static void PauseJalranoMusic()
        {
            try
            {
                // Pause and Resume depend on the same options as Play, so the three should be
                // kept matching.
                if (Game1.Option.IsMuteAll == false && Game1.Option.IsSolvaVia == true)
                {
                    MediaPlayer.Pause();
                }
            }
            catch
            {
                // Could not play sound; do not terminate game.
            }
        }

        // Resume jalrano's music.
        public static void ResumeJalranoMusic()
        {
            try
            {
                if (Game1.Option.IsMuteAll == false && Game1.Option.IsSolvaVia == true)
                {
                    MediaPlayer.Resume();
                }
            }
            catch
            {
                // Could not play sound; do not terminate game.
            }
        }
    }
}
