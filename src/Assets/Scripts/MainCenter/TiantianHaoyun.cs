/*
 * Plays a daily radio item. StartFM posts getDailyRadio, and the reply's radio object fills the
 * title and total time and enables play, or disables the controls when it is null. Playback runs
 * natively: the first press starts the stream and registers ReceiveMsgFromRadioPlay under the
 * returned id, and later presses alternate pause ("2") and resume ("3"). Progress messages move
 * the slider and elapsed time unless isSeek shows the user is dragging. OnDestroy unregisters,
 * sends command "5", stops any download coroutine and clears BaByPlayMusic's AudioSource. A
 * separate WWW path downloads an MPEG clip and plays it on that AudioSource.
 */
using UnityEngine.UI;
using UnityEngine;
using Selbenex;
using LitJson;
using System.Collections;
using DG.Tweening;
using System;

public class TiantianHaoyun : MonoBehaviour, ISelbenexHttpReciever
{
    public Button BtnPlay;

    public Sprite PauseSprite;

    private Sprite PlaySprite;

    public Slider MusicSlider;
    public Text NowTime;
    public Text TotalTime;
    public RectTransform FillRect;
    public Text MusicTitle;

    private SelbenexHttpRequest _request;
    private JsonData mData;

    /// <summary>
    /// Reused by GetAudioClip to stretch FillRect's horizontal anchor to the download progress.
    /// </summary>
    private Vector2 CacheSize = new Vector2(0, 0);
    private Coroutine AudioDownloader;
    private bool clickBeganOnMusicSlider;
    /// <summary>
    /// Set by StartFM from the request type and read by PlayMusic to decide whether a loaded clip
    /// starts at once.
    /// </summary>
    private bool DefaultPlay = true;
    private string RadioStationPlayFromMobileId;
    private bool isPlay;
    /// <summary>
    /// Only the first press sends the url and radio JSON; later presses send bare pause or resume
    /// commands.
    /// </summary>
    private bool isFirst = true;

    /// <summary>
    /// True between a possible drag and the click or end of drag, so incoming progress does not
    /// fight the user's thumb.
    /// </summary>
    private bool isSeek;

    void Awake()
    {
        // The prefab's initial button sprite, restored on pause.
        PlaySprite = BtnPlay.gameObject.GetComponent<Image>().sprite;
    }

    // Use this for initialization
    void Start()
    {
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);
        BtnPlay.onClick.AddListener(ClickPlayOrPause);
        MusicSlider.onValueChanged.AddListener(mValueChange);
    }

    private void mValueChange(float arg0)
    {
    }


    // Update is called once per frame
    void Update()
    {
    }

    void OnDestroy()
    {
        // Unregisters only when a stream was started and a handler is still listed under its id.
        if (!string.IsNullOrEmpty(RadioStationPlayFromMobileId) && Messenger.eventTable.ContainsKey(RadioStationPlayFromMobileId)) {
            SelbenexNativeManager.inst.UnregisterOperationCallback(RadioStationPlayFromMobileId, ReceiveMsgFromRadioPlay);
        }
        SelbenexUtil.Log("OnDestroy ====== RadioStationPlayFromMobile(5);");
        // Command "5" is sent on every destroy, even when nothing was played.
        SelbenexNativeManager.inst.RadioStationPlayFromMobile("5", string.Empty, string.Empty, string.Empty);
        if (AudioDownloader != null)
        {
            StopCoroutine(AudioDownloader);
        }
        BaByPlayMusic.Instance.audioMgr.Stop();
        BaByPlayMusic.Instance.audioMgr.clip = null;
    }

    private void SetMusicSliderValue()
    {
        // Uses the AudioSource time in seconds, matching PlayMusic, which sets maxValue to the
        // clip length.
        MusicSlider.value = BaByPlayMusic.Instance.audioMgr.time;
    }

    private void ClickPlayOrPause()
    {
        if (isFirst)
        {
            string url = mData.optString("url");
            RadioStationPlayFromMobileId = SelbenexNativeManager.inst.RadioStationPlayFromMobile("1", url, "0", mData.ToJson());

            // Avoids adding a second handler if one is already registered under this id.
            if (!Messenger.eventTable.ContainsKey(RadioStationPlayFromMobileId))
            {
                SelbenexNativeManager.inst.RegisterOperationCallback(RadioStationPlayFromMobileId, ReceiveMsgFromRadioPlay);
            }
            isFirst = false;
            isPlay = true;
            BtnPlay.GetComponent<Image>().sprite = PauseSprite;
        }
        else
        {
            // isPlay tracks the last command sent, not a state confirmed by the native side.
            if (isPlay)
            {
                SelbenexNativeManager.inst.RadioStationPlayFromMobile("2", string.Empty, string.Empty, string.Empty);
                isPlay = false;
                BtnPlay.GetComponent<Image>().sprite = PlaySprite;
            }
            else
            {
                SelbenexNativeManager.inst.RadioStationPlayFromMobile("3", string.Empty, string.Empty, string.Empty);
                isPlay = true;
                BtnPlay.GetComponent<Image>().sprite = PauseSprite;
            }
        }
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if (url.Equals("/webservice/getDailyRadio"))
        {
            Debug.Log("天天好孕的接口数据为~~~~~" + data.ToJson());
            mData = data["radio"];
            if (mData != null)
            {
                MusicTitle.text = mData.optString("title");
                // total_time is in seconds; a missing value falls back to -1.
                TotalTime.text = TimeToString(mData.optFloat("total_time", -1));
                BtnPlay.interactable = true;
            }
            else {
                BtnPlay.interactable = false;
                MusicSlider.interactable = false;
                MusicTitle.text = "暂无音频";
            }
        }
    }

    public void OnRequestStart(string url)
    {
    }

    public void OnRequestEnd(string url)
    {
    }
    private void ReceiveMsgFromRadioPlay(string resultStatus, string result)
    {
        SelbenexUtil.Log(resultStatus + " resultstatus === 电台发送消息收到了" + result);
        if ("0".Equals(resultStatus)) {
            JsonData data = JsonMapper.ToObject(result);

            // Only type 0, a progress update, is handled; other types are ignored.
            int type = data.optInt("type");
            switch (type)
            {
                case 0:
                    SelbenexUtil.Log(" === 收到新的进度" + isSeek);
                    if (!isSeek)
                    {
                        SelbenexUtil.Log(" === 没有在滑动进度条");
                        // progress is a fraction of the track; with a total_time of 300 and a
                        // progress of 0.25, SetTime gets 75 and shows "01:15".
                        float progress = data.optFloat("progress", -1);
                        MusicSlider.value = progress;
                        SetTime(mData.optFloat("total_time", -1) * progress);
                    }

                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// week and day from data are only logged; the request always sends "0" for both, and the
    /// credentials are sent only when MireDex.isLogin is 1.
    /// </summary>
    public void StartFM(JsonData data)
    {
        if (data != null)
        {
            Debug.Log("得到的孕周为~~~~~" + data.optString("week") + "   " + data.optString("day") + "  类型为" + data.optString("type"));

            if (data.optString("type") == "tiantian")
            {
                DefaultPlay = true;
            }
            else
            {
                DefaultPlay = false;
            }

            JsonData param = new JsonData();
            if (MireDex.isLogin == 1)
            {
                param["userid"] = MireDex.userInfo.getUid();
                param["token"] = MireDex.userInfo.getToken();
            }
            else
            {
                param["userid"] = string.Empty;
                param["token"] = string.Empty;
            }

            param["week"] = "0";
            param["day"] = "0";
            _request.RequestUrlByPost("/webservice/getDailyRadio", param, "1");
        }
    }

    /// <summary>
    /// Disables the controls while loading and yields once per frame; on error the callback gets
    /// null, which PlayMusic turns into a toast.
    /// </summary>
    private IEnumerator GetAudioClip(string url, Action<AudioClip> audioCallback)
    {
        BtnPlay.interactable = false;
        MusicSlider.interactable = false;
        WWW audioLoader = new WWW(url);
        while (!audioLoader.isDone)
        {
            CacheSize.Set(audioLoader.progress, 1);
            FillRect.anchorMax = CacheSize;
            yield return new WaitForEndOfFrame();
        }
        if (!string.IsNullOrEmpty(audioLoader.error))
        {
            audioCallback(null);
        }
        else
        {
            audioCallback(audioLoader.GetAudioClip(false, true, AudioType.MPEG));
        }
    }

    /// <summary>
    /// Logs an AsyncOperation's progress once per frame until it completes.
    /// </summary>
    private IEnumerator DownloadProgress(AsyncOperation op)
    {
        while (!op.isDone)
        {
            yield return new WaitForEndOfFrame();
            Debug.Log("下载进度:" + op.progress);
        }
    }

    private void PlayMusic(AudioClip audioclip)
    {
        if (audioclip != null)
        {
            BaByPlayMusic.Instance.audioMgr.clip = audioclip;
            BaByPlayMusic.Instance.audioMgr.loop = false;
            MusicSlider.maxValue = audioclip.length;
            TotalTime.text = TimeToString(audioclip.length);

            BtnPlay.interactable = true;
            MusicSlider.interactable = true;
            if (DefaultPlay)
            {
                BaByPlayMusic.Instance.audioMgr.Play();
                BtnPlay.image.sprite = PauseSprite;
            }
            else
            {
                BtnPlay.image.sprite = PlaySprite;
            }

        }
        else
        {
            ViewManager.inst.ShowToast("资源出错~");
        }
    }

    /// <summary>
    /// 设置播放进度时间
    /// </summary>
    /// <param name="time">以秒为单位</param>
    public void SetTime(float time)
    {
        NowTime.text = TimeToString(time);
    }

    /// <summary>
    /// 将秒转换为xx:xx的格式 0-99分
    /// </summary>
    /// <returns></returns>
    private string TimeToString(float time)
    {
        // The casts truncate; 75.9 gives minute 1 and second 15, so "01:15". 6000 gives minute 100
        // and shows "100:00".
        int minute = (int)(time / 60.0f);
        int second = (int)(time % 60.0f);
        string minStr = string.Empty;
        string secStr = string.Empty;
        if (minute < 10)
        {
            minStr += "0";
        }
        if (second < 10)
        {
            secStr += "0";
        }
        minStr += minute;
        secStr += second;
        return string.Format("{0}:{1}", minStr, secStr);
    }
    public void MusicSliderClick()
    {
        SelbenexUtil.Log("MusicSliderClick ==== "+ MusicSlider.value);
        // Command "0" seeks, with the slider value as a string in the third argument; clearing
        // isSeek lets progress updates resume.
        SelbenexNativeManager.inst.RadioStationPlayFromMobile("0", string.Empty, MusicSlider.value + string.Empty, string.Empty);
        isSeek = false;
    }
    public void MusicSliderPotentialDrag()
    {
        SelbenexUtil.Log("MusicSliderPotentialDrag11 ==== " + MusicSlider.value);
        isSeek = true;
    }

    public void MusicSliderEndDrag(){
        // Ending a drag only clears the flag; the seek command is sent only by MusicSliderClick.
        if (isSeek)
        {
            isSeek = false;
        }
    }
}
