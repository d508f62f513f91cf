// A stand-in for the Unity engine: sound, animation, sprite and UI text components.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    // There is no sound device: each sound played is written to the console, with the time.
    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;

        public void PlayOneShot(AudioClip clip) => System.Console.WriteLine($"{Time.time,6:0.00}s  sound: {clip.name}");
    }

    public class Animator : Component
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object value) && (bool)value;
    }

    public class SpriteRenderer : Component
    {
        public bool flipX { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text { get; set; } = "";
    }
}
