/*
 * A confirmation popup that fills its text, price and image from the present JSON passed when it
 * is shown. On OK it posts a purchase for either the selected baby of the current user or the
 * child id kept in the static fields. On success it stores both currency balances from the
 * response, broadcasts "UpdateVirtualShopUI", may set OtherCenter's flag, shows a toast and
 * closes. For the "Other" path, child_id and childName must be set before OK.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

/// <summary>
/// 购买礼物的确认框（商城里点了某个礼物后弹出，data为礼物：id、name、price、pay_type 0桃心/1晶钻、imgurl）。
/// 给自己的宝宝买（VirtualShop.BuyFor == "Me"）送给当前宝宝；给别人的宝宝买（"Other"）送给进入商城前记下的宝宝
/// </summary>
public class PresentAleart : SelbenexView, ISelbenexHttpReciever
{
    //送给别人的宝宝时，由宝宝主页（OtherCenter）设置
    public static string is_mychild;
    /// <summary>
    /// These are static, so the values stay between popups until another caller overwrites them.
    /// </summary>
    public static string child_id;
    public static string childName;

    public Text mContentText;
    public Text mPriceText;
    public RawImage mPresentImg;
    public Button btn_ok;
    public Button btn_cancel;

    private JsonData mData;
    private SelbenexHttpRequest mRequest;

    void Awake()
    {
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
        btn_ok.onClick.AddListener(mClickOkEvent);
        btn_cancel.onClick.AddListener(mClickCancelEvent);
    }

    public override void OnViewShown(object data, object result)
    {
        if (data == null)
        {
            // When shown without data, mData stays as before; if it is still null, OK just closes.
            return;
        }
        mData = (JsonData)data;
        mContentText.text = "确定送给" + GetChildName() + "一个" + mData.optString("name") + "吗？";
        // pay_type "1" shows 晶钻; any other value, including a missing one, shows 桃心.
        mPriceText.text = mData.optString("price") + ("1".Equals(mData.optString("pay_type")) ? "晶钻" : "桃心");
        if (!string.IsNullOrEmpty(mData.optString("imgurl")))
        {
            mPresentImg.gameObject.AddComponent<SelbenexImageDownloader>().Download(mData.optString("imgurl"), 0);
        }
    }

    private bool IsForOther()
    {
        return "Other".Equals(VirtualShop.BuyFor);
    }

    private string GetChildName()
    {
        if (IsForOther())
        {
            return childName;
        }
        // Falls back to the literal 宝宝 when no baby is selected.
        return MireDex.SelectBaby != null ? MireDex.SelectBaby.optString("nickname") : "宝宝";
    }

    void mClickOkEvent()
    {
        // Nothing is sent when no present was shown, or when buying for the own baby with none
        // selected; the popup simply closes.
        if (mData == null || (!IsForOther() && MireDex.SelectBaby == null))
        {
            mClickCancelEvent();
            return;
        }
        JsonData data = new JsonData();
        data["userid"] = MireDex.userInfo.getUid();
        data["token"] = MireDex.userInfo.getToken();
        data["present_id"] = mData.optString("id");
        // The target is the static child_id when buying for another baby, otherwise the selected
        // baby's id.
        data["child_id"] = IsForOther() ? child_id : MireDex.SelectBaby.optString("id");
        mRequest.RequestUrlByPost("/webservice/buyPresent", data, "1");
    }

    void mClickCancelEvent()
    {
        ViewManager.inst.HideMaskWindow(gameObject, null, Transition.FadeOut, null, false, false);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if ("/webservice/buyPresent".Equals(url))
        {
            MireDex.userInfo.setGeneral_money(data.optInt("general_money"));
            MireDex.userInfo.setCrystal_money(data.optInt("crystal_money"));
            Messenger.Broadcast("UpdateVirtualShopUI");
            // The OtherCenter flag is skipped when is_mychild is "1", even on the Other path.
            if (IsForOther() && !"1".Equals(is_mychild))
            {
                //回到别人宝宝的主页时，宝宝说谢谢
                OtherCenter.isBuyPresent = true;
            }
            ViewManager.inst.ShowToast("赠送成功");
            mClickCancelEvent();
        }
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestStart(string url)
    {
        // The loading overlay covers the request from start to end; OnRequestEnd hides it.
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }
}
