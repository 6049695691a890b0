/*
 * One row of a music list binds a JSON record to its texts, image, download marker and sliders,
 * and toggles playback through the shared PlayMusicInstance. UpdateViewWithData fills the row,
 * then asks the player whether this row is the active one. The play button either starts the track
 * or pauses it. While isPlaying is 1, Update copies the player's time onto the time text and
 * slider every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using LitJson;
using Selbenex;

public class TaiJiaoMusicCell : SelbenexCachedListViewItem, MusicDownLoadProgress
{

    [HideInInspector]
    public Color huise = new Color32(216, 226, 234, 255);
    [HideInInspector]
    public Color lanse = new Color32(153, 209, 249, 255);
    [HideInInspector]
    public Color fense = new Color32(145, 224, 204, 255);

    public Sprite mAlreadtDown;

    public Sprite mNoDown;

    public Sprite mPlay;

    public Sprite mNormal;

    public Image mDownImage;

    public RawImage mMusicImage;

    public Text mMusicNameText;

    public Text mMusicAuthor;

    public Text mTotleTime;

    public Text mTotleSize;

    public Text mPlayTime;

    public Slider mCacheSlider;

    public Slider mPlaySlider;

    public Button mPlayBut;

    public Image mMounthImg;

    public Text mMounthText;

    /// <summary>
    /// 1 while the row shows as playing; set by the button here and cleared by the player when
    /// another row takes over.
    /// </summary>
    [HideInInspector]
    public int isPlaying;

    private string localPath;

    private SelbenexImageDownloader mHeaderdownloader;

    private JsonData mData;

    private void Awake()
    {
        mPlayBut.onClick.AddListener(OnPwdVisibleChanged);
        mPlaySlider.onValueChanged.AddListener(mPlayToggleChange);
        mHeaderdownloader = mMusicImage.gameObject.AddComponent<SelbenexImageDownloader>();
        // Folder prefix for the cache check; it matches the path that Play builds.
        localPath = Application.persistentDataPath + "/";
    }

    /// <summary>
    /// Rows are reused for other records, so each visual is set in both branches to clear the
    /// previous record's state.
    /// </summary>
    public override void UpdateViewWithData(object d, int index)
    {
        mData = (JsonData)d;
        mPlayTime.color = new Color32(216, 226, 234, 255);
        mHeaderdownloader.Download(mData.optString("imgurl"), 0);
        mMusicNameText.text = mData.optString("title");
        mMusicAuthor.text = mData.optString("author");
        mTotleSize.text = mData.optString("file_size");

        if (System.IO.File.Exists(localPath + mData.optString("url")))
        {
            mTotleSize.color = lanse;
            mDownImage.sprite = mAlreadtDown;
            mCacheSlider.value = 1;
        }
        else
        {
            mTotleSize.color = huise;
            mDownImage.sprite = mNoDown;
            mCacheSlider.value = 0;
        }

        int temp;
        // total_time, in seconds, becomes the label and the slider max. A value that is not an
        // integer sets the max to 200 and leaves the old label.
        if (int.TryParse(mData.optString("total_time"), out temp))
        {
            mTotleTime.text = "/" + SelbenexTimeManager.getMiniteAndSecondFromInt(int.Parse(mData.optString("total_time")));
            mPlaySlider.maxValue = int.Parse(mData.optString("total_time"));
        }
        else
        {
            mPlaySlider.maxValue = 200;
        }
        // An empty lable hides the badge image and text.
        if (string.IsNullOrEmpty(mData.optString("lable")))
        {
            mMounthImg.gameObject.SetActive(false);
            mMounthText.gameObject.SetActive(false);
        }
        else
        {
            mMounthImg.gameObject.SetActive(true);
            mMounthText.gameObject.SetActive(true);
            mMounthText.text = mData.optString("lable");
        }
        //设置播放按钮的状态
        PlayMusicInstance.Instance.IsPlayCell(gameObject.GetComponent<TaiJiaoMusicCell>(), mData.optString("id"));
    }

    /// <summary>
    /// From idle, the receiver is set before Play so progress reaches this row. letUpCellToNormal
    /// runs after the load has started; it stops the previous clip and resets the previous row.
    /// From playing, it pauses and keeps the position.
    /// </summary>
    private void OnPwdVisibleChanged()
    {
        if (isPlaying == 0)
        {
            PlayMusicInstance.Instance.isPlay = true;
            PlayMusicInstance.Instance.setMusicProgressReciever(this);
            PlayMusicInstance.Instance.Play(mData.optString("url"));
            PlayMusicInstance.Instance.letUpCellToNormal(gameObject.GetComponent<TaiJiaoMusicCell>(), mData.optString("id"));
            mPlayBut.transform.GetComponent<Image>().sprite = mPlay;
            mPlayTime.color = new Color32(145, 224, 204, 255);
            isPlaying = 1;
        }
        else
        {
            mPlayBut.transform.GetComponent<Image>().sprite = mNormal;
            PlayMusicInstance.Instance.isPlay = false;
            PlayMusicInstance.Instance.Stop();
            mPlayTime.color = new Color32(216, 226, 234, 255);
            isPlaying = 0;
        }
    }

    void mPlayToggleChange(float value)
    {

    }

    //显示下载进度
    public void OnProcess(float value)
    {
        // value is the download progress, from 0 to 1.
        mCacheSlider.value = value;
    }

    /// <summary>
    /// Only the playing row updates, so other rows keep their reset values.
    /// </summary>
    void Update()
    {
        if (isPlaying == 1)
        {
            mPlayTime.text = SelbenexTimeManager.getMiniteAndSecondFromFloat(PlayMusicInstance.Instance.audioMgr.time);
            mPlaySlider.value = PlayMusicInstance.Instance.audioMgr.time;
        }
    }

}
