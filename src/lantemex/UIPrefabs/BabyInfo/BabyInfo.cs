/*
 * Presents the selected baby's growth card as a two-stage animated popup and closes it in reverse.
 * Init darkens the blurred backdrop, slides the Info3 panel up from 570 units below, and fills
 * labels and reference measurements for the user's due week and day; the slide's callback
 * ShowBabyInfo then reveals the BabyinfoTrue card and tweens it from OffV3 to its editor position.
 * Close chains card out, CloseBulr, panel down with the backdrop restored, then CloseMe hides the
 * window. Request errors go to RalraRix.HandleError.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

public class BabyInfo : SelbenexView, ISelbenexHttpReciever
{
    public GameObject BabyinfoTrue;
    public RectTransform Info3;
    public Image BlurBack;
    public Button CloseBtn;
    private SelbenexHttpRequest _request;


    /// <summary>
    /// Off-screen position the card starts at and returns to; OnV3 holds its editor-set resting
    /// position.
    /// </summary>
    public Vector3 OffV3;
    private Vector3 OnV3;

    private float Info3Posy;

    private float Info3PosDown;

    public Sprite GirlLogo;
    public Text NickName;
    public Text Item1;
    public Text Item2;
    public Text Item3;
    public Text Item4;
    public Text Item5;
    public Text ItemMsg;
    public Text Item1_1;
    public Text Item2_1;
    public Text Item3_1;
    public Text Item4_1;
    public Text Item5_1;
    public Text ItemMsg_1;
    public RawImage Profile;

    public Image SexLogo;

    // Use this for initialization
    void Start()
    {
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);
        Init();
    }



    /// <summary>
    /// 显示宝宝信息
    /// </summary>
    private void ShowBabyInfo()
    {
        BabyinfoTrue.SetActive(true);

        if (MireDex.SelectBaby != null)
        {
            // The profile image is only downloaded when the selected baby has a non-empty imgurl;
            // otherwise Profile keeps its current texture.
            string imgurl = MireDex.SelectBaby.optString("imgurl");
            if (!string.IsNullOrEmpty(imgurl))
            {
                Profile.gameObject.AddComponent<SelbenexImageDownloader>().Download(imgurl, 0);
            }

        }
       
        SelbenexTweener.BeginPosTween(BabyinfoTrue, OffV3, OnV3, null, 0.25f, false, 0.0f, SelbenexTweenCurves.TweenMethod.easeInBack);
    }

    private void Init()
    {
        Info3Posy = Info3.localPosition.y;
        Info3PosDown = Info3Posy - 570;
        // OnV3 must be captured before the card is moved to OffV3, or the resting position would
        // be lost.
        OnV3 = BabyinfoTrue.transform.localPosition;
        BabyinfoTrue.transform.localPosition = OffV3;
        CloseBtn.onClick.AddListener(Close);
        StartCoroutine(BlurOn(0.3f));

        SelbenexTweener.BeginPosTween(
            Info3.gameObject,
            new Vector3(0, Info3PosDown, 0),
            new Vector3(0, Info3Posy, 0),
            ShowBabyInfo, 0.25f, false, 0.0f, SelbenexTweenCurves.TweenMethod.Linear);

        Item1.text = "周龄:";
        Item2.text = "身长(参考值):";
        Item3.text = "双顶径(参考值):";
        Item4.text = "腹围(参考值):";
        Item5.text = "股骨长(参考值):";
        int mdue_week = MireDex.userInfo.getDue_Week();
        int mdue_day = MireDex.userInfo.getDue_Day();

        // Values are looked up by due week plus day, while Item1_1 shows only the week, e.g. week
        // 20 gives "20周".
        JsonData data = BabyData.GetBabydata(mdue_week, mdue_day);
        Item1_1.text = mdue_week + "周";
        Item2_1.text = data.optString("bl");
        Item3_1.text = data.optString("bpd");
        Item4_1.text = data.optString("ac");
        Item5_1.text = data.optString("fl");

        // Two full-width spaces indent the description as a paragraph.
        ItemMsg_1.text = "　　" + data.optString("description");




    }

    private void Close()
    {
        SelbenexTweener.BeginPosTween(BabyinfoTrue, OnV3, OffV3, CloseBulr, 0.25f, false, 0.0f, SelbenexTweenCurves.TweenMethod.easeOutBack);
    }


    /// <summary>
    /// Runs as the end callback of the card's slide-out, so the panel only drops after the card has
    /// left.
    /// </summary>
    private void CloseBulr() {
        BabyinfoTrue.SetActive(false);

        SelbenexTweener.BeginPosTween(
            Info3.gameObject,
            new Vector3(0, Info3Posy, 0),
            new Vector3(0, Info3PosDown, 0),
            CloseMe,
            0.25f, false, 0.0f, SelbenexTweenCurves.TweenMethod.Linear);

        StartCoroutine(BlurOff(0.3f));
    }

    private void CloseMe() {
        ViewManager.inst.HideWindow(gameObject);
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
    }

    public void OnRequestStart(string url)
    {
    }

    public void OnRequestEnd(string url)
    {
    }

    /// <summary>
    /// Steps the backdrop material's RGB down from white every 0.02 s; with duration 0.3 that is
    /// 0.3/0.02 = 15 steps of delta = (196/256)/15 ≈ 0.051, so the tint ends near 1 − 0.766 ≈ 0.23
    /// while alpha stays 0. The loop stops once the remaining duration goes below zero, so the
    /// exact step count depends on float rounding of the repeated subtraction.
    /// </summary>
    private IEnumerator BlurOn(float duration)
    {
        float buffertime = 0.02f;
        Material temp = BlurBack.material;


        temp.color = new Color(1, 1, 1, 0);

        float buffer = 196 / 256f;

        float delta = buffer / (duration / buffertime);

        Color deltacolor = new Color(delta, delta, delta, 0);

        duration -= buffertime;
        while (duration >= 0)
        {
            duration -= buffertime;
            buffer -= delta;
            temp.color -= deltacolor;
            yield return new WaitForSeconds(buffertime);
        }

    }

    /// <summary>
    /// Mirrors BlurOn by adding the same delta back each step; the final assignment resets the
    /// color to white with zero alpha whatever drift the steps left.
    /// </summary>
    private IEnumerator BlurOff(float duration)
    {
        float buffertime = 0.02f;
        Material temp = BlurBack.material;

        float buffer = 196 / 256f;

        float delta = buffer / (duration / buffertime);

        Color deltacolor = new Color(delta, delta, delta, 0);

        duration -= buffertime;
        while (duration >= 0)
        {
            duration -= buffertime;
            buffer -= delta;
            temp.color += deltacolor;
            yield return new WaitForSeconds(buffertime);
        }

        temp.color = new Color(1, 1, 1, 0);
    }
}
