/*
 * Plays a clip at quarter volume on demand, adding an AudioSource on first use when none exists.
 */
using UnityEngine;
using BTool;

namespace UI
{
    public class DropItemSound : BMonoBehaviour
    {
        public AudioClip sound;

        private AudioSource player;

        /// <summary>
        /// Does nothing when no clip is set; the clip is reassigned only when it differs.
        /// </summary>
        internal void PlaySound()
        {
            if (sound != null)
            {
                player = GetComponent<AudioSource>();

                if (player == null)
                {
                    player = gameObject.AddComponent<AudioSource>();
                    player.loop = false;
                }

                player.volume = 0.25f;

                if (player.clip != sound)
                {
                    player.clip = sound;
                }

                player.Play();
            }
        }

    }
}
