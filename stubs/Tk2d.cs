// Stand-in for 2D Toolkit's sprite, sprite collection and sprite animator. Nothing is drawn: a sprite
// keeps its collection and sprite name; an animator plays named clips over frames and raises
// AnimationCompleted when a clip that does not loop ends. Not 2D Toolkit's code.
using System;
using System.Linq;
using UnityEngine;

/// <summary>A blank placeholder for a collection of sprite art, known by its name.</summary>
public class tk2dSpriteCollectionData : UnityEngine.Object
{
    public tk2dSpriteCollectionData(string name) { this.name = name; }
}

public class tk2dSprite : MonoBehaviour
{
    public tk2dSpriteCollectionData Collection;
    public string spriteName;
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;

    public void SetSprite(tk2dSpriteCollectionData collection, string name)
    {
        Collection = collection;
        spriteName = name;
    }

    /// <summary>Sizes the sprite to its art; there is no art here, so the size stays.</summary>
    public void MakePixelPerfect() { }
}

/// <summary>A named clip lasting length seconds; the host sets these on the animator.</summary>
[Serializable]
public class tk2dSpriteAnimationClip
{
    public string name;
    public float length = 1f;
    public bool loop;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

    tk2dSpriteAnimationClip current;
    float clipTime;

    /// <summary>Plays the default (first) clip.</summary>
    public void Play() { Play(clips.Length > 0 ? clips[0].name : null); }

    public void Play(string name)
    {
        current = clips.FirstOrDefault(c => c.name == name);
        clipTime = 0f;
        if (current == null) Debug.LogError("tk2dSpriteAnimator: no clip named " + name);
    }

    public void Stop() { current = null; }

    public bool IsPlaying(string name) { return current != null && current.name == name; }

    void Update()
    {
        if (current == null) return;
        clipTime += Time.deltaTime;
        if (clipTime + 1e-4f < current.length) return;
        if (current.loop) { clipTime -= current.length; return; }
        var ended = current;
        current = null;
        if (AnimationCompleted != null) AnimationCompleted(this, ended);
    }
}
