// Stand-in for the Beat 'Em Up template's audio: GlobalAudioPlayer plays through the AudioPlayer in
// the scene; music plays on a child tagged "Music", a sound effect on a child gone at the frame's end.
using UnityEngine;
using BeatEmUpTemplate;

public static class GlobalAudioPlayer
{
    public static void PlaySFX(string name) => Object.FindObjectOfType<AudioPlayer>()?.Play(name, false);
    public static void PlayMusic(string name) => Object.FindObjectOfType<AudioPlayer>()?.Play(name, true);
}

namespace BeatEmUpTemplate
{
    public class AudioPlayer : MonoBehaviour
    {
        public void Play(string clip, bool music)
        {
            var source = new GameObject(clip);
            source.transform.SetParent(transform);
            source.AddComponent<AudioSource>().clip = new AudioClip { name = clip };
            source.GetComponent<AudioSource>().Play();
            if (music) source.tag = "Music";
            else Destroy(source);
        }
    }
}
