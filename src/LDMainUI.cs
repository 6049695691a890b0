/*
 * Drives a screen that shows a baby model and an info card for one pregnancy week, from 0 to 39.
 * Awake wires the buttons and darkens the scene's ambient light, and OnDestroy restores it.
 * OnViewShown picks the first week after a 0.2 second delay: week 0 when the login flag is 0,
 * otherwise the user's due week. Later changes from the arrows or the week wheel all go through
 * OnWheelValueChanged, so the model, the card and weekText stay in step. LookDetail flips between
 * the model face and the info face.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;
using UnityEngine.EventSystems;

public class LDMainUI : SelbenexView
{
    
    //---  控件 --->
    public RawImage mBackImage;
    
    public Text mLookDetailText;
    
    public Button mLookDetail;
    
    public Button closeBtn;
    
    public Button leftBut;
    
    public Text weekText;
    
    public Button chooseWeekBut;
    
    public Button rightBut;
    
    public Button btn_arrow;           //展开周数折叠按钮
    
    public BabyChooseWeek chooseWeek;
    
    public RectTransform contentTransform;
    
    public RectTransform myTransform;
    
    public RectTransform babyTransform;
    
    public Text Item_1;
    
    public Text Item_2;
    
    public Text Item_3;
    
    public Text Item1_1;
    
    public Text Item2_1;
    
    public Text Item3_1;
    
    public Text ItemMsg_1;
    
    public GameObject Item2;
    
    public GameObject Item3;
    
    public GameObject babyGame;
    
    public GameObject infoGame;
    
    public GameObject chooseWeekGame;
    private const float EXPAND_DURATION = 0.5f;

    [SerializeField]
    private MainBaBy BabyCtrl;
    private Color DefaultAmbientLight;
    private bool isBaby = true;
    /// <summary>
    /// Total flip time; the draw order is swapped at half of it.
    /// </summary>
    private float Scaleduration = 0.4f;//缩放动画播放时间
    
    // --- 初始化 --->
    void Awake()
    {
        mLookDetail.onClick.AddListener(LookDetail);
        closeBtn.onClick.AddListener(OnClickClose);
        leftBut.onClick.AddListener(OnClickLeftBut);
        chooseWeekBut.onClick.AddListener(OnClickChooseWeekBut);
        btn_arrow.onClick.AddListener(OnClickChooseWeekBut);
        rightBut.onClick.AddListener(OnClickRightBut);
        // Saved before the override below so that OnDestroy can put back the scene's original
        // light.
        DefaultAmbientLight = RenderSettings.ambientLight;
        RenderSettings.ambientLight = new Color(0.3235294f, 0.3235294f, 0.3235294f, 0);
        chooseWeekGame.SetActive(false);
        // A wheel pick takes the same path as the arrow buttons.
        chooseWeek.SetOnValueChangedListener(OnWheelValueChanged);
    }

    // Use this for initialization
    void Start()
    {
        // "1" gives 21 and "3" gives 39; any other value, including null, gives 30.
        if (SelbenexConst.textSizeTYpe == "1")
        {
            Item1_1.fontSize = 21;
            Item2_1.fontSize = 21;
            Item3_1.fontSize = 21;
            Item_1.fontSize = 21;
            Item_2.fontSize = 21;
            Item_3.fontSize = 21;
            ItemMsg_1.fontSize = 21;
        }else if(SelbenexConst.textSizeTYpe == "3")
        {
            Item1_1.fontSize = 39;
            Item2_1.fontSize = 39;
            Item3_1.fontSize = 39;
            Item_1.fontSize = 39;
            Item_2.fontSize = 39;
            Item_3.fontSize = 39;
            ItemMsg_1.fontSize = 39;
        }
        else
        {
            Item1_1.fontSize = 30;
            Item2_1.fontSize = 30;
            Item3_1.fontSize = 30;
            Item_1.fontSize = 30;
            Item_2.fontSize = 30;
            Item_3.fontSize = 30;
            ItemMsg_1.fontSize = 30;
        }
    }


    public override void OnViewShown(object data, object result)
    {

        // Shows the same week in three places: the label, BabyCtrl and the card.
        this.StartCoroutine(RalraRix.DelayToInvokeDo(() =>
        {
            //未登录
            if (MireDex.isLogin == 0)
            {
                BabyCtrl.SetWeekTime(0);
                setBabByInfo(0);
                weekText.text = "0";
            }
            else
            {
                weekText.text = MireDex.userInfo.getDue_Week().ToString();
                BabyCtrl.SetWeekTime(MireDex.userInfo.getDue_Week());
                setBabByInfo(MireDex.userInfo.getDue_Week());
            }
        }, 0.2f));

    }

    void OnDestroy()
    {
        RenderSettings.ambientLight = DefaultAmbientLight;
    }

    private void LookDetail()
    {
        // Both faces turn 180 degrees in opposite directions. At the halfway point their sibling
        // indexes swap, so the face turning into view draws above the other one. The label is set
        // to the face you can switch back to, and isBaby changes only after the tweens have been
        // started.
        if (isBaby)
        {
            SelbenexTweener.BeginRotateTween(babyGame, Vector3.up, 0, 180, null, Scaleduration, false, 0, SelbenexTweenCurves.TweenMethod.easeOutBack);
            SelbenexTweener.BeginRotateTween(infoGame, Vector3.up, 180, 0, null, Scaleduration, false, 0, SelbenexTweenCurves.TweenMethod.easeOutBack);
            this.StartCoroutine(RalraRix.DelayToInvokeDo(() =>
            {
                babyGame.transform.SetSiblingIndex(1);
                infoGame.transform.SetSiblingIndex(3);
            }, Scaleduration / 2));
            mLookDetailText.text = "宝宝";
        }
        else
        {
            SelbenexTweener.BeginRotateTween(babyGame, Vector3.up, 180, 0, null, Scaleduration, false, 0, SelbenexTweenCurves.TweenMethod.easeOutBack);
            SelbenexTweener.BeginRotateTween(infoGame, Vector3.up, 0, 180, null, Scaleduration, false, 0, SelbenexTweenCurves.TweenMethod.easeOutBack);
            this.StartCoroutine(RalraRix.DelayToInvokeDo(() =>
            {
                babyGame.transform.SetSiblingIndex(3);
                infoGame.transform.SetSiblingIndex(1);
            }, Scaleduration / 2));
            mLookDetailText.text = "详情";
        }
        isBaby = !isBaby;
    }

    /// <summary>
    /// 返回按钮
    /// </summary>
    private void OnClickClose()
    {
        ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToBottom, null, true, true);
    }

    private void OnClickLeftBut()
    {
        // weekText must hold an integer, or int.Parse throws. Steps below 0 wrap round: if week is
        // 0, week - 1 is -1, so week is set to 40 and 39 is shown.
        int week = int.Parse(weekText.text);
        if ((week - 1) < 0)
        {
            week = 40;
        }
        weekText.text = (week - 1).ToString();
        OnWheelValueChanged(week - 1);
    }

    private void OnClickRightBut()
    {
        // Mirrors the left button. From 39, week + 1 is 40, which is above 39, so week is set to
        // -1 and 0 is shown.
        int week = int.Parse(weekText.text);
        if ((week + 1) > 39)
        {
            week = -1;
        }
        weekText.text = (week + 1).ToString();
        OnWheelValueChanged(week + 1);

    }

    private void OnClickChooseWeekBut()
    {
        int week = int.Parse(weekText.text);
        // Toggles the week panel, and both the week button and the arrow use it. The current week
        // is passed in only when the panel opens.
        chooseWeekGame.SetActive(!chooseWeekGame.activeSelf);
        if (chooseWeekGame.activeSelf)
        {
            chooseWeek.OnClickBabyWeekItem(week);
        }

    }

    private void OnWheelValueChanged(int week)
    {
        BabyCtrl.SetWeekTime(week);
        setBabByInfo(week);
        weekText.text = week.ToString();
    }

    void setBabByInfo(int week)
    {
        // Fills the card for the week. An empty "height" hides the size rows, moves the message up
        // and shrinks the content to fit. For example, with preferredHeight 200 the content is 275
        // tall without the rows and 365 tall with them.
        JsonData jsons = BaByNewData.GetBabydata(week);
        Item1_1.text = "孕" + week.ToString() + "周";
        // The two full-width spaces indent the first line of the description.
        ItemMsg_1.text = "　　" + jsons.optString("description");
        if (string.Empty.Equals(jsons.optString("height")))
        {
            Item2.gameObject.SetActive(false);
            Item3.gameObject.SetActive(false);
            contentTransform.SetSizeWithCurrentAnchors(UnityEngine.RectTransform.Axis.Vertical, ItemMsg_1.preferredHeight + 45 + 30);
            ItemMsg_1.transform.localPosition = new Vector3(65, -75, 0);
        }
        else
        {
            Item2.gameObject.SetActive(true);
            Item3.gameObject.SetActive(true);
            Item2_1.text = jsons.optString("height");
            Item3_1.text = jsons.optString("weight");
            contentTransform.SetSizeWithCurrentAnchors(UnityEngine.RectTransform.Axis.Vertical, ItemMsg_1.preferredHeight + 135 + 30);
            ItemMsg_1.transform.localPosition = new Vector3(65, -166, 0);
        }
    }

    public override void OnCoveredAnimation()
    {


        // Passes the covered event on to the model controller.
        BabyCtrl.onHide();
    }

    public override void OnResumeAnimation()
    {


        // Passes the resume event on to the model controller, the counterpart of onHide above.
        BabyCtrl.onShow();
    }
}
