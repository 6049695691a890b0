/*
 * Plays short recorded clips from the Resources folder "luyin" through one shared AudioSource.
 * That AudioSource is created lazily, together with this component, on the application manager's
 * object. Play loads a clip asynchronously and fades it in over about a second, PlayWithoutFade
 * starts at full volume, and Stop fades out and then stops. Loading and fading run as separate
 * coroutines, so a clip can start while the fade-in is already under way.
 */
using Selbenex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaByPlayMusic : MonoBehaviour
{
    private static BaByPlayMusic mInstance = null;

    public AudioSource audioMgr;

    private string mCurrentName = string.Empty;

    [HideInInspector]
    public string MusicName;

    /// <summary>
    /// Created on first access by adding both the AudioSource and this component to
    /// ApplicationManager.inst's object, so ApplicationManager.inst must exist by then. The loop
    /// flag set here is replaced by every Play or PlayWithoutFade call.
    /// </summary>
    public static BaByPlayMusic Instance
    {
        get
        {
            if (mInstance == null)
            {
                AudioSource newAS = ApplicationManager.inst.gameObject.AddComponent<AudioSource>();
                newAS.playOnAwake = false;
                newAS.loop = true;
                BaByPlayMusic instance = ApplicationManager.inst.gameObject.AddComponent<BaByPlayMusic>();
                instance.audioMgr = newAS;
                mInstance = instance;
            }
            return mInstance;
        }
    }

    public void Play(string musicName, bool isLoop = false)
    {
        // A clip that is already playing is only logged; the new request still replaces it.
        if(audioMgr.isPlaying)
        {
            Debug.LogError("---------------------------------------------");
        }
        AudioSource baby = ApplicationManager.inst.gameObject.GetComponent<AudioSource>();
        baby.loop = isLoop;
        mCurrentName = musicName;
        StartCoroutine(LoadMusicRes(musicName));
        // Volume drops to 0 before the fade-in starts, and the clip itself starts 0.2 s after its
        // load finishes.
        audioMgr.volume = 0.0f;
        StartCoroutine(VolumeBigger());
    }

    string[] musicArr = { "falimy_boring", "family_smile1", "family_smile2", "family_ao", "family_baobao" };
    
    public void ChatWithMemberViewPlayVoid(string roleName)
    {
        if ("爸爸".Equals(roleName))
        {
            PlayWithoutFade("family_baba");
        }
        else if("妈妈".Equals(roleName))
        {
            PlayWithoutFade("family_mama");
        }
        else
        {
            System.Random rd = new System.Random();
            // The upper bound of Next is exclusive, so the index runs from 0 to 4 and covers all
            // five names in musicArr.
            PlayWithoutFade(musicArr[rd.Next(0, 5)]);
        }
    }
    

    public void PlayWithoutFade(string musicName, bool isLoop = false)
    {
        if (audioMgr.isPlaying)
        {
            Debug.LogError("---------------------------------------------");
        }
        AudioSource baby = ApplicationManager.inst.gameObject.GetComponent<AudioSource>();
        audioMgr.volume = 1.0f;
        baby.loop = isLoop;
        mCurrentName = musicName;
        StartCoroutine(LoadShortMusic(musicName));
    }

    public void MissionSucessPlayVoid()
    {
        this.PlayWithoutFade("missionSucessPlayVoid");
    }

    public void Stop()
    {
        // If no object named Canvas is in the scene, the fade and stop are skipped and the clip
        // keeps playing.
        if (GameObject.Find("Canvas") != null)
        {
            StartCoroutine(VolumeSmaller());
        }
    }

    IEnumerator LoadMusicRes(string musicName)
    {
        ResourceRequest rr = Resources.LoadAsync("luyin/" + musicName);
        while(!rr.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        AudioClip clip = rr.asset as AudioClip;
        yield return new WaitForEndOfFrame();
        this.audioMgr.clip = clip;
        this.audioMgr.PlayDelayed(0.2f);
    }

    IEnumerator LoadShortMusic(string musicName)
    {
        ResourceRequest rr = Resources.LoadAsync("luyin/" + musicName);
        while (!rr.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        AudioClip clip = rr.asset as AudioClip;
        yield return new WaitForEndOfFrame();
        this.audioMgr.clip = clip;
        this.audioMgr.Play();
    }

    IEnumerator VolumeBigger()
    {
        while(audioMgr.volume < 1.0f)
        {
            audioMgr.volume += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator VolumeSmaller()
    {
        // The fade restarts from 1 rather than from the current volume. At 60 fps each step
        // removes about 0.017, so reaching 0.05 takes roughly 57 frames, just under a second.
        float value = 1;
        while(audioMgr.volume > 0.05f)
        {
            value -= Time.deltaTime;
            audioMgr.volume = value;
            yield return new WaitForEndOfFrame();
        }
        this.audioMgr.Stop();
    }

}
