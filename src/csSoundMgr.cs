/*
 * Keeps one audio object across scene loads, loading an effect clip from snd/eff for each name in
 * Common.sndEffFileName, and plays effects by index.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
[RequireComponent (typeof(AudioListener))]
public class csSoundMgr : Singleton<csSoundMgr> {

	public AudioClip menu_bgm;
	public AudioClip game_bgm;

	public AudioClip[] clip_eff;

	AudioSource audioSource;

	public void Awake() {
        DontDestroyOnLoad(gameObject);
		audioSource = GetComponent<AudioSource> ();

		clip_eff = new AudioClip[Common.sndEffFileName.Length];
		
		for(int i =0; i<clip_eff.Length;i++){
			clip_eff[i] = Resources.Load("snd/eff/"+ Common.sndEffFileName[i]) as AudioClip;
		}
	}

	/// <summary>
	/// Plays only while menuOption[1] is true and id is below 100.
	/// </summary>
	public void startSound(int id) {
		if (Singleton<csCommonData>.Instance.myData.menuOption[1] && id < 100) 
        {
            audio.PlayOneShot(clip_eff[id]);
        }
    }
}
