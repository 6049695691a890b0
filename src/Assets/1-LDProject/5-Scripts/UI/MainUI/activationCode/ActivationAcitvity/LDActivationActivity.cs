/*
 * Activation code screen: on start it requests the current user's activation codes and lists them,
 * and its button submits the typed code to activate the member. Both calls use one
 * SelbenexHttpRequest that reports back to this class, so OnRequestSuccess tells them apart by
 * URL, and the loading indicator is shown and hidden around each call. A long press on the input
 * offers a paste dialog. Confirming it starts a native clipboard read, whose callback fills the
 * field and then unregisters itself.
 */
using Selbenex;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class LDActivationActivity : SelbenexView, ISelbenexHttpReciever, ISelbenexLongPressListener
{

    public LDInputField et_activation_code;
    public UnityEngine.UI.Button btn_activation;
    private SelbenexHttpRequest request;
    public SelbenexCachedListView listview;
    private GameObject ItemPrefab;
    /// <summary>
    /// Id of the pending native clipboard operation, kept so its callback can be unregistered when
    /// the result arrives.
    /// </summary>
    private string ClipboardManagerId;
    // Use this for initialization
    void Start()
    {
        btn_activation.onClick.AddListener(mCLickActivationEvent);
        et_activation_code.setOnLongPressListener(this);
        ItemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/Main/ActivateCodeCell");
        InitData();
    }

    private void InitData()
    {
        // The request component is created here, so the activation button handler depends on Start
        // having run before it is clicked.
        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);
        JsonData js = new JsonData();
        js["userid"] = MireDex.userInfo.getUid();
        js["token"] = MireDex.userInfo.getToken();
        request.RequestUrlByPost("/webservice/getActivateCodeByMemberId", js, "1");
    }
    //===============================
    /// <summary>
    /// 点击激活
    /// </summary>
    private void mCLickActivationEvent()
    {
        // Empty input is rejected with a toast and no request is sent. Whitespace-only text is
        // still submitted.
        if (string.IsNullOrEmpty(et_activation_code.text))
        {
            ViewManager.inst.ShowToast("请输入验证码");
            return;
        }
        JsonData js = new JsonData();
        js["userid"] = MireDex.userInfo.getUid();
        js["token"] = MireDex.userInfo.getToken();
        js["code"] = et_activation_code.text;
        request.RequestUrlByPost("/webservice/activateMember", js, "1");
    }

    //处理激活码链表数据
    private void HandlerActivateList(JsonData data)
    {
        JsonData jsonData = data["list"];
        var itemdata = new List<object>();
        // Copies each element of the response's "list" array into a plain list for the list view.
        // An empty array gives an empty list.
        for (int i = 0; i < jsonData.Count; i++)
        {
            itemdata.Add(jsonData[i]);
        }
        listview.InitWith(itemdata, ItemPrefab, false);
    }

    public void OnRequestError(string url, string status, string msg)
    {
        SelbenexUtil.Log("错误==================" + msg);
       RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if ("/webservice/getActivateCodeByMemberId".Equals(url))
        {
            SelbenexUtil.Log("获取激活码链表成功" + data.ToJson());
            HandlerActivateList(data);
        }else if ("/webservice/activateMember".Equals(url))
        {
            MireDex.userInfo.SetNeed_Pay("0");//激活成功把身份改为 非需要激活
            MireDex.userInfo.SetActivate("1");
            ViewManager.inst.ShowToast("恭喜您，成功激活");
            // The local flags change and the screen closes only after the server confirms.
            // Failures go to OnRequestError and leave the screen open.
            ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom);
        }
    }

    public void OnRequestStart(string url)
    {
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }

    public void LongPress()
    {
        ViewManager.inst.ShowDialog("粘贴", mClickOkEventr);
    }

    private void mClickOkEventr(object arg1)
    {
        SelbenexUtil.Log("点击了粘贴");
        // Starts the native clipboard operation and keeps its id. The text arrives later through
        // mClipboardManagerEvent.
        ClipboardManagerId = SelbenexNativeManager.inst.ClipboardManager("2", null);
        SelbenexNativeManager.inst.RegisterOperationCallback(ClipboardManagerId, mClipboardManagerEvent);
    }
    private void mClipboardManagerEvent(string resultStatus, string result)
    {
        SelbenexUtil.Log("获取成功， ====   " + result);
        // The field changes only when the status is "0", the result's "type" is "2" and "content"
        // is non-empty. Any other result leaves the input unchanged.
        if ("0".Equals(resultStatus))
        {
            JsonData js = LitJson.JsonMapper.ToObject(result);
            string type = js.optString("type");
            if (!string.IsNullOrEmpty(type) && "2".Equals(type))
            {
                string content = js.optString("content");
                if (!string.IsNullOrEmpty(content))
                {
                    SelbenexUtil.Log("获取成功，存在内容 =content===   " + content);
                    et_activation_code.text = content;
                }
            }
        }
        // Unregistered whatever the status, so the callback does not stay attached after its
        // result has arrived.
        SelbenexNativeManager.inst.UnregisterOperationCallback(ClipboardManagerId, mClipboardManagerEvent);
    }
}
