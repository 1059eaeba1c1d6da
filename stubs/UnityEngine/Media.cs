// Stand-in for Unity's sound, picture, collider and line components, the yield instructions, the
// attributes, and the device's movie player. Nothing is heard or drawn: sounds and movies are
// recorded so the host can see what played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        /// <summary>Waits this many seconds of scaled game time.</summary>
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>Every clip started, in order, by any AudioSource (the host reads it).</summary>
        public static readonly List<AudioClip> played = new List<AudioClip>();

        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            played.Add(clip);
        }

        public void Stop() { isPlaying = false; }

        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
    }

    public class AudioListener : Behaviour { }

    public class Texture : Object { }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
    }

    public class LineRenderer : Component
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public enum iPhoneMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public enum iPhoneMovieScalingMode { None, AspectFit, AspectFill, Fill }

    /// <summary>The device: a movie "plays" by being recorded here; the call returns when it is done.</summary>
    public static class iPhoneUtils
    {
        public static readonly List<string> played = new List<string>();

        public static void PlayMovie(string path, Color bgColor, iPhoneMovieControlMode controlMode, iPhoneMovieScalingMode scalingMode)
        {
            played.Add(path);
        }
    }
}
