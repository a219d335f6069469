/*
 * PlayOneShot sends a clip to the music or FX source by type, FX by default, layered over whatever
 * is playing; PlayMusic swaps the music source's clip and restarts it, and StopMusic stops it.
 */
using UnityEngine;

namespace WelbeVel
{
    public class AudioManager : Singleton<AudioManager>
    {
        public enum AudioType { FX, Music }

        public AudioSource musicAudioSource;
        public AudioSource fxAudioSource;

        public void PlayOneShot(AudioClip clip, float volume = 1f, AudioType type = AudioType.FX)
        {
            AudioSource source = type == AudioType.Music ? musicAudioSource : fxAudioSource;
            source.PlayOneShot(clip, volume);
        }

        public void PlayMusic(AudioClip clip)
        {
            musicAudioSource.clip = clip;
            musicAudioSource.Play();
        }

        public void StopMusic()
        {
            musicAudioSource.Stop();
        }
    }
}
