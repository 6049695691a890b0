/*
 * Runs the chat screen with a family member. When shown, it sets the member's name and plays a
 * clip chosen by the user's role name. It reacts to native callbacks for voice messages, text
 * messages and outfit changes, and it hides itself on the back button or a
 * "ChatWithMemberViewHidden" broadcast. Start waits until BabyCtrl has loaded the baby, then
 * creates the mail animation and restores any outfit cached for the user. An outfit shares the
 * baby's AnimatorController and receives the same triggers. OnDestroy undoes every registration
 * made in Awake.
 */
using Selbenex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class ChatWithMember : SelbenexView, ISelbenexHttpReciever {

    public Text mMemberName;
    public RectTransform titleRect;
    public Button btn_back;
    public ChatWithMemberBaby BabyCtrl;
    SelbenexHttpRequest mRequest;
    /// <summary>
    /// The mail animation is parented to the application manager rather than to this view, so
    /// OnDestroy destroys it explicitly.
    /// </summary>
    GameObject MailObj;
    Animator MailAnimator;
    GameObject ClotheObj;
    Animator ClotheAnim;
    string ClotheName = string.Empty;   //记录衣服名字，防止重复加载衣服

    void Awake()
    {
        mRequest = this.gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
        btn_back.onClick.AddListener(mClickBackEvent);
        //监听是否有对方的语音消息推送过来
        SelbenexNativeManager.inst.RegisterOperationCallback(SelbenexNativeManager.inst.mReceiveMemberVoidId, mReceiveReceiveMemberVoidSuccess);
        //监听文字消息
        SelbenexNativeManager.inst.RegisterOperationCallback(SelbenexNativeManager.inst.mReceiveMemberMessageId, mReceiveReceiveMemberMessageSuccess);
        //接收宝宝更换衣服请求
        SelbenexNativeManager.inst.RegisterOperationCallback(SelbenexNativeManager.inst.mChatClothesId, ChangeBabyClothes);
        Messenger.AddListener("ChatWithMemberViewHidden", mClickBackEvent);
        RenderSettings.ambientLight = new Color(0.533f, 0.364f, 0.301f, 0);
        if (RalraRix.isiPhoneX())
        {
            RectTransform rect = this.gameObject.GetComponent<RectTransform>();
            rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 48);
            rect.anchoredPosition3D = new Vector2(0, 24);

            titleRect.anchoredPosition3D = new Vector2(0, -48);
        }
    }


    void Start()
    {
        StartCoroutine(GetAnimator());
    }

    IEnumerator GetAnimator()
    {
        // The baby stays hidden until either a cached outfit has been loaded onto it or there is
        // none to load.
        BabyCtrl.setBabyIsVisual(false);
        while (BabyCtrl.babyTransform == null)
        {
            yield return new WaitForEndOfFrame();
        }
        GameObject temp = Resources.Load("Baby/Mailer") as GameObject;
        yield return new WaitForEndOfFrame();
        MailObj = GameObject.Instantiate(temp);
        MailObj.transform.SetParent(ApplicationManager.inst.transform);
        MailAnimator = MailObj.GetComponent<Animator>() as Animator;
        // The cache key is the user's uid followed by "cloth", and it holds the outfit name last
        // passed to LoadClothes.
        if (!string.IsNullOrEmpty(RalraRix.GetCacheData(MireDex.userInfo.getUid() + "cloth")))
        {
            SelbenexUtil.Log("说明存储过衣服的值==== " + RalraRix.GetCacheData(MireDex.userInfo.getUid() + "cloth"));
            StartCoroutine(LoadClothes(RalraRix.GetCacheData(MireDex.userInfo.getUid() + "cloth")));
        }
        else
        {
            BabyCtrl.setBabyIsVisual(true);
        }
    }

    public override void OnViewShown(object data, object result)
    {
        if (data != null)
        {
            JsonData args = (JsonData)data;
            mMemberName.text = args.optString("role_name");
            //播放音乐
            BaByPlayMusic.Instance.ChatWithMemberViewPlayVoid(args.optString("myRoleName"));
        }
    }

    /// <summary>
    /// 点击了语音消息
    /// </summary>
    /// <param name="resultState"></param>
    /// <param name="resultData"></param>
    void mReceiveReceiveMemberVoidSuccess(string resultState, string resultData)
    {
        // Voice events that arrive before the baby has loaded are dropped.
        if (this.BabyCtrl.babyAnimator == null)
        {
            return;
        }
        // Range with integers excludes the maximum, so the trigger is one of take4 to take7. The
        // same trigger goes to the outfit's animator so both stay in step.
        string animatorTake = UnityEngine.Random.Range(4, 8).ToString();
        BabyCtrl.babyAnimator.SetTrigger("take" + animatorTake);
        if (ClotheAnim != null)
        {
            ClotheAnim.SetTrigger("take" + animatorTake);
        }
    }

    /// <summary>
    /// 有文字消息
    /// </summary>
    /// <param name="resultState"></param>
    /// <param name="resultData"></param>
    void mReceiveReceiveMemberMessageSuccess(string resultState, string resultData)
    {
        SelbenexUtil.Log("在界面收到消息了================================ " + resultData);
        JsonData jd = JsonMapper.ToObject(resultData);
        SelbenexUtil.Log("在界面收到消息了====asdf============================ " + jd.ToJson());
        // Type "1" plays the mailer clip forwards from its start; any other type plays it
        // backwards from its end.
        if (jd.optString("type") == "1")
        {
            //代表有消息需要飞进来
            this.MailAnimator.Play("mailer", 0, 0);
            this.MailAnimator.SetFloat("speed", 1);
        }
        else
        {
            //代表动画需要飞出去
            this.MailAnimator.Play("mailer", 0, 1);
            this.MailAnimator.SetFloat("speed", -1);
        }
    }

    void ChangeBabyClothes(string resultState, string resultData)
    {
        JsonData jd = JsonMapper.ToObject(resultData);
        string clothe = jd.optString("clothe");
        // A request for the outfit already worn does nothing.
        if (clothe != ClotheName)
        {
            // defaultbaby hides the outfit, shows the baby's fifth child again and clears the
            // cached name. If no outfit has been loaded yet, the request is ignored and ClotheName
            // keeps its old value.
            if (!string.IsNullOrEmpty(clothe) && "defaultbaby".Equals(clothe))
            {
                if (ClotheObj != null)
                {
                    ClotheName = clothe;
                    //启用自己
                    ClotheObj.SetActive(false);
                    BabyCtrl.babyTransform.GetChild(4).gameObject.SetActive(true);
                    RalraRix.ClearCacheData(MireDex.userInfo.getUid() + "cloth");
                }
            }
            else
            {
                // Any other name destroys the current outfit, shows the baby's fifth child again
                // and loads the new one.
                if (ClotheObj != null)
                {
                    ClotheObj.SetActive(true);
                    BabyCtrl.babyTransform.GetChild(4).gameObject.SetActive(false);
                    GameObject.Destroy(ClotheObj);
                }
                StartCoroutine(this.LoadClothes(clothe));
            }
        }
    }

    IEnumerator LoadClothes(string name)
    {
        // The name is cached first, so GetAnimator loads it again on the next visit.
        RalraRix.StorageCacheData(MireDex.userInfo.getUid() + "cloth", name);
        Debug.Log("调用了 FUCK");
        string path = "Baby/" + name;
        GameObject temp = Resources.Load(path) as GameObject;
        GameObject Clothe = GameObject.Instantiate(temp);
        // Parenting with an identity local transform makes the outfit follow the baby's position,
        // rotation and scale.
        Clothe.transform.SetParent(BabyCtrl.babyTransform);
        Clothe.transform.localScale = Vector3.one;
        Clothe.transform.localPosition = Vector3.zero;
        Clothe.transform.localRotation = Quaternion.identity;
        ClotheName = name;
        ClotheObj = Clothe;
        yield return new WaitForEndOfFrame();
        BabyCtrl.setBabyIsVisual(true);
        // The baby's fifth child is hidden while an outfit is worn. Both animators then restart
        // feiwen at time 0 so they play in step.
        BabyCtrl.babyTransform.GetChild(4).gameObject.SetActive(false);
        Animator clotheAnim = Clothe.GetComponent<Animator>() as Animator;
        ClotheAnim = clotheAnim;
        clotheAnim.runtimeAnimatorController = BabyCtrl.babyAnimator.runtimeAnimatorController;
        clotheAnim.Play("feiwen", 0, 0f);
        this.BabyCtrl.babyAnimator.Play("feiwen", 0, 0f);
    }

    void OnDestroy()
    {
        SelbenexNativeManager.inst.UnregisterOperationCallback(SelbenexNativeManager.inst.mReceiveMemberVoidId, mReceiveReceiveMemberVoidSuccess);
        SelbenexNativeManager.inst.UnregisterOperationCallback(SelbenexNativeManager.inst.mReceiveMemberMessageId, mReceiveReceiveMemberMessageSuccess);
        SelbenexNativeManager.inst.UnregisterOperationCallback(SelbenexNativeManager.inst.mChatClothesId, ChangeBabyClothes);
        Messenger.RemoveListener("ChatWithMemberViewHidden", mClickBackEvent);
        GameObject.Destroy(MailObj);
    }

    #region SelbenexHttpRequest Delegate start

    public void OnRequestSuccess(string url, JsonData data)
    {
    }

    public void OnRequestError(string url, string status, string msg)
    {
        // Request failures go to RalraRix.HandleError; the other request callbacks do nothing.
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestStart(string url)
    {
    }

    public void OnRequestEnd(string url)
    {
    }
    #endregion SelbenexHttpRequest Delegate end

    #region EventSystem 
    /// <summary>
    /// 返回
    /// </summary>
    private void mClickBackEvent()
    {
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom, null, true, true);
    }
    #endregion


    #region override methods
    public override void OnCoveredAnimation()
    {
        base.OnCoveredAnimation();
    }
    public override void OnResumeAnimation()
    {
        base.OnResumeAnimation();
    }
    #endregion
}
