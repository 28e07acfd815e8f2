/*
 * Keeps every loaded sound effect in static fields and plays them on request, with each play
 * method doing nothing while Globals.SoundEffectsOn is false. Load must run before any play call,
 * because the fields stay null until then. The five bounce sounds are loaded by name in the order
 * of m_strBallBounce and chosen by a reversed index.
 */
namespace Ballochet
{
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;

    internal class SoundEffects
    {     
        /// <summary>
        /// Asset names under the SoundEffects folder; position here is the array slot Load fills.
        /// </summary>
        private static string[] m_strBallBounce = { "Fireball", "Bowlingball", "Baseball", "Tennisball", "Basketball" };
        /// <summary>
        /// Load loops over this array's length and indexes the name array with it, so the two must
        /// keep the same count.
        /// </summary>
        private static SoundEffect[] m_objBallBounce = new SoundEffect[5];
        private static SoundEffect m_objClickSound;
        private static SoundEffect m_objIncomingForSplash;
        private static SoundEffect m_objExplosionForSplash;
        private static SoundEffect m_objLogoSoundForSplash;
        private static SoundEffect m_objEndingSoundForSplash;
        
        public static void PlayBounceSound(int nWhich)
        {
            // Indexes outside 0 to 4 play nothing.
            if (Globals.SoundEffectsOn && nWhich >= 0 && nWhich <= 4)
            {
                // The index is reversed: nWhich 0 plays slot 4 (Basketball), and nWhich 1 plays
                // slot 3 (Tennisball).
                SoundEffects.m_objBallBounce[4 - nWhich].Play();
            }
        }

        public static void Load(ContentManager objContentManager)
        {
            SoundEffects.m_objClickSound = objContentManager.Load<SoundEffect>("SoundEffects\\click");

            // Splash Sounds
            SoundEffects.m_objIncomingForSplash = objContentManager.Load<SoundEffect>("SoundEffects\\Raising");
            SoundEffects.m_objExplosionForSplash = objContentManager.Load<SoundEffect>("SoundEffects\\Explosion");
            SoundEffects.m_objLogoSoundForSplash = objContentManager.Load<SoundEffect>("SoundEffects\\LogoSound");
            SoundEffects.m_objEndingSoundForSplash = objContentManager.Load<SoundEffect>("SoundEffects\\EndingSound");

            for (int i = 0; i < SoundEffects.m_objBallBounce.Length; i++)
            {
                // Builds paths such as SoundEffects\Fireball from the name at the same index.
                SoundEffects.m_objBallBounce[i] = objContentManager.Load<SoundEffect>("SoundEffects\\" + SoundEffects.m_strBallBounce[i]);
            }

            
        }

        public static void PlayClickSound()
        {
            if (Globals.SoundEffectsOn)
            {
                m_objClickSound.Play();
            }
        }

        public static void PlayIncomingForSplash()
        {
            if (Globals.SoundEffectsOn)
            {
                m_objIncomingForSplash.Play();
            }
        }

        public static void PlayExplosionForSplash()
        {
            if (Globals.SoundEffectsOn)
            {
                m_objExplosionForSplash.Play();
            }
        }

        public static void PlayLogoSoundForSplash()
        {
            if (Globals.SoundEffectsOn)
            {
                m_objLogoSoundForSplash.Play();
            }
        }

        public static void PlayEndingSoundForSplash()
        {
            if (Globals.SoundEffectsOn)
            {
                m_objEndingSoundForSplash.Play();
            }
        }
    }
}
