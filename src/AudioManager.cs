/*
 * Keeps one persistent sound player that builds an AudioSource for each clip in audioClips; other
 * scripts play a clip by its array position through the static instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioClip[] audioClips;

    [HideInInspector]
    public List<AudioSource> mAudioSources = new List<AudioSource>();

    public static AudioManager mAudioManager_Instance;

    /// <summary>
    /// The index must be below the clip count, because the list is filled in Start in the same
    /// order as audioClips.
    /// </summary>
    public void PlaySFX(int audioClip_Index){
        mAudioSources[audioClip_Index].PlayOneShot(mAudioSources[audioClip_Index].clip);
    }

    private void Awake()
    {
        // A second instance destroys its own object and returns before DontDestroyOnLoad, so the
        // first instance stays the one in use.
        if(mAudioManager_Instance == null){
            mAudioManager_Instance = this;
        }else{
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    private void Start(){
        foreach (AudioClip audioclip in audioClips){
            AudioSource newSource = gameObject.AddComponent<AudioSource>();
            newSource.clip = audioclip;
            newSource.playOnAwake = false;
            mAudioSources.Add(newSource);
        }
    }
}
