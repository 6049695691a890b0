/*
 * Fills one daily-task row from its JSON `mData` and wires its button to the matching tool window.
 * `mData` must be assigned before `Start` runs, because `Start` reads it only once: `HealthTable`
 * sets it right after instantiating the prefab. `Start` sets the title and the finished state,
 * then uses the "type" field (1 to 6) to choose the header sprite, the description and one of six
 * click handlers. Each handler opens a window only when `RalraRix.JudgeLogin()` is true. Most
 * handlers first require a due date, and some also require profile data, offering a dialog that
 * leads to the right settings window.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class HealthScore : MonoBehaviour
{
    public JsonData mData;
    public Image mHeaderImage;
    public Image mIsFinishImage;
    public Sprite mTaiDong;
    public Sprite mGongSuo;
    public Sprite mTiZhong;
    public Sprite mTaiXin;
    public Sprite mRenShen;
    public Sprite mFuWei;
    public Text mTitle;
    public Text mDesc;
    public Text mbutTitle;
    public Button mFinishBut;

    void Start()
    {
        // With no data the row keeps whatever its prefab shows, and the button gets no listener.
        if(mData!=null)
        {
            mTitle.text = mData.optString("name");
            // "0" shows the unfinished marker and the white call-to-action label. Any value other
            // than "0" or "1" leaves both the marker and the label as the prefab set them.
            if("0".Equals(mData.optString("is_finish")))
            {
                mIsFinishImage.gameObject.SetActive(true);
                mbutTitle.text = "去完成";
                mbutTitle.color = Color.white;
            }
            else if("1".Equals(mData.optString("is_finish")))
            {
                mIsFinishImage.gameObject.SetActive(false);
                mbutTitle.text = "已完成";
                // A finished task gets a fixed opaque muted colour instead of white, so it reads
                // as inactive.
                mbutTitle.color = new Color32(114, 139, 163,255);
            }
            // Listeners are added here rather than in `Awake` because the handler depends on
            // `mData`; `Start` runs once, so each button gets exactly one listener. A type outside
            // "1" to "6" leaves the sprite, the description and the button untouched.
            if("1".Equals(mData.optString("type")))
            {
                mHeaderImage.sprite = mTaiDong;
                mFinishBut.onClick.AddListener(TaiDongAction);
                mDesc.text = "每天定时数一数宝宝胎动吧！陪伴宝宝健康成长！";
            }
            else if ("2".Equals(mData.optString("type")))
            {
                mHeaderImage.sprite = mGongSuo;
                mFinishBut.onClick.AddListener(ToGongsuojilu);
                mDesc.text = "宫缩是临产前的重要特征，检测宫缩间隔时间和次数，可以让生产更顺利哟!";
            }
            else if ("3".Equals(mData.optString("type")))
            {
                mHeaderImage.sprite = mTiZhong;
                mFinishBut.onClick.AddListener(ToJilutizhong);
                mDesc.text = "坚持每天记录体重，有助于宝宝健康，更有利于宝妈产后身材恢复哟！";
            }
            else if ("4".Equals(mData.optString("type")))
            {
                mHeaderImage.sprite = mTaiXin;
                mFinishBut.onClick.AddListener(ToTaiXinJiLu);
                mDesc.text = "通常12周之后就可以通过仪器听到宝宝胎心了，定期监测胎心能有效预防胎停育的发生哟！";
            }
            else if ("5".Equals(mData.optString("type")))
            {
                mHeaderImage.sprite = mRenShen;
                mFinishBut.onClick.AddListener(ToJiLuRenShen);
                mDesc.text = "通过测量宫底高度，可以评估胎儿发育，有助于了解宝宝健康状况哟！";
            }
            else if ("6".Equals(mData.optString("type")))
            {
                mHeaderImage.sprite = mFuWei;
                mFinishBut.onClick.AddListener(ToJiLuFuWei);
                mDesc.text = "记录孕期腹围，可以了解宫腔内的情况，结合宫高，还可以估计胎儿大小哟！";
            }
        }
    }

    #region  View Action
    /// <summary>
    /// Opens the prefab after the login check alone, with no due-date or profile check.
    /// </summary>
    private void TaiDongAction()
    {
        if (RalraRix.JudgeLogin()) {
            GameObject mJiLuTaiDong = SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Pregnancy/TaiDongJiLu");
            ViewManager.inst.ShowWindow(mJiLuTaiDong, null, Transition.PushInFromBottom,null,true);
        }
    }

    private void ToGongsuojilu()
    {
        if (RalraRix.JudgeLogin())
        {
            GameObject mJiLuTaiDong = SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Pregnancy/GongSuoJiLu");
            ViewManager.inst.ShowWindow(mJiLuTaiDong, null, Transition.PushInFromBottom, null, true);
        }
    }

    /// <summary>
    /// Checks run in order, and the first missing item stops the chain: due date first, then weight
    /// and height. If either weight or height is empty, the dialog offers the personal-centre
    /// settings. The graph window opens only when all three values are present.
    /// </summary>
    private void ToJilutizhong()
    {
        if (RalraRix.JudgeLogin())
        {
            if (string.IsNullOrEmpty(MireDex.userInfo.getDue_date()))
            {
                ViewManager.inst.ShowDialog("请先设置您的预产期~", OnclickYes);
                return;
            }
            if (string.IsNullOrEmpty(MireDex.userInfo.getWeight()) || string.IsNullOrEmpty(MireDex.userInfo.getHeight()))
            {
                ViewManager.inst.ShowDialog("请先前往个人中心设置您的身高体重~", OnClickToEdit);
                return;
            }
            GameObject mJiLuTaiDong = SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Graph/ToolGraphWeight");
            ViewManager.inst.ShowWindow(mJiLuTaiDong, null, Transition.PushInFromBottom, null, true);
        }
    }

    /// <summary>
    /// Same gate as `ToJiLuRenShen` and `ToJiLuFuWei`: login first, then a non-empty due date,
    /// otherwise a dialog whose confirm callback is `OnclickYes`.
    /// </summary>
    private void ToTaiXinJiLu()
    {
        if (RalraRix.JudgeLogin())
        {
            if (string.IsNullOrEmpty(MireDex.userInfo.getDue_date()))
            {
                ViewManager.inst.ShowDialog("请先设置您的预产期~", OnclickYes);
                return;
            }
            GameObject mJiLuTaiDong = SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Pregnancy/Taixinjilu");
            ViewManager.inst.ShowWindow(mJiLuTaiDong, null, Transition.PushInFromBottom, null, true);
        }
    }

    private void ToJiLuRenShen()
    {
        if (RalraRix.JudgeLogin())
        {
            if (string.IsNullOrEmpty(MireDex.userInfo.getDue_date()))
            {
                ViewManager.inst.ShowDialog("请先设置您的预产期~", OnclickYes);
                return;
            }
            GameObject mJiLuTaiDong = SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Pregnancy/ScoreRenShen");
            ViewManager.inst.ShowWindow(mJiLuTaiDong, null, Transition.PushInFromBottom, null, true);
        }
    }

    /// <summary>
    /// Dialog callback that ignores its argument and opens the due-date settings window with the
    /// same bottom push-in transition as the tool windows.
    /// </summary>
    private void OnclickYes(object data)
    {
        GameObject mToSetDate = SelbenexUtil.Instantiate("UIPrefabs/PersonCenter/SetBabyDateActivity");
        ViewManager.inst.ShowWindow(mToSetDate, null, Transition.PushInFromBottom, null, true);
    }
    /// <summary>
    /// Dialog callback used only when weight or height is missing; it opens the personal-centre
    /// settings window.
    /// </summary>
    private void OnClickToEdit(object data)
    {
        GameObject setting = SelbenexUtil.Instantiate("UIPrefabs/PersonCenter/PersonCenterMoreActivity");
        ViewManager.inst.ShowWindow(setting, null, Transition.PushInFromBottom, null, true);
    }

    private void ToJiLuFuWei()
    {
        if (RalraRix.JudgeLogin())
        {
            if (string.IsNullOrEmpty(MireDex.userInfo.getDue_date()))
            {
                ViewManager.inst.ShowDialog("请先设置您的预产期~", OnclickYes);
                return;
            }
            GameObject mJiLuTaiDong = SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Pregnancy/ScoreFuWei");
            ViewManager.inst.ShowWindow(mJiLuTaiDong, null, Transition.PushInFromBottom, null, true);
        }
    }

    #endregion

}
