/*
 * Runs a settings screen that opens dialogs from its buttons, shows the user's phone, email and
 * three third-party account bindings, toggles a music preference, and reports and clears cached
 * data. Awake creates the HTTP request component and registers the messenger and native callbacks,
 * and OnDestroy removes them; Start wires the button listeners and asks the native layer for its
 * cache size, which comes back in getCacheSize. A login broadcast triggers RequestMemberBind, and
 * its response fills the binding labels and stores the list in mData. The bind handlers read those
 * labels and mData to choose between a native third-party login and a removal request. A
 * successful add or remove requests the list again, which refreshes the labels.
 */
using System.Collections;
using System.IO;
using DG.Tweening;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Implementing ISelbenexHttpReciever lets mRequest deliver responses for all three binding
/// endpoints to OnRequestSuccess, which routes them by URL.
/// </summary>
public class LDSettingActivity : SelbenexView, ISelbenexHttpReciever {
    public Button btn_about;
    public Button btn_modify_psw;
    public Button btn_loginOut;
    public Button btn_text_size_setting;

    public Button mPhoneBut;
    public Button mQQBut;
    public Button mWXBut;
    public Button mWBBut;
    public Button mEmailBut;
    public Button mClearCache;
    public Text mCacheSize;
    public Text mPhoneText;
    public Text mQQText;
    public Text mWXText;
    public Text mWBText;
    public Text mEmailText;
    public Sprite img_login;
    public Sprite img_loginout;
    public Image RemindImage;
    public Sprite RemindOff;
    public Sprite RemindOn;
    public Button mCloseMusic;

    public GameObject mAboutOur;

    /// <summary>
    /// Created in Awake. Every post from this class passes "1" as its last argument.
    /// </summary>
    SelbenexHttpRequest mRequest;

    /// <summary>
    /// Id of the pending native third-party login. Each bind click overwrites it, so
    /// ThirdPartyLoginFromMobile unregisters only the latest registration.
    /// </summary>
    private string mThirdPartyLoginId;

    /// <summary>
    /// Binding list from getMemberBindList, stored only when it has exactly three entries. Index 0
    /// backs the QQ row, 1 the WX row and 2 the WB row.
    /// </summary>
    private JsonData mData;

    void Awake() {

        // The request component is created in Awake because the login listener is also added here,
        // and AlreadyLogin calls RequestMemberBind, which needs mRequest.
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
        Messenger.AddListener("bc_login_success", AlreadyLogin);
        Messenger.AddListener("BC_OK_TO_LOGOUT", mSelectToLogOutEvent);
        // The native side sends its cache-size replies through this id to getCacheSize.
        SelbenexNativeManager.inst.RegisterOperationCallback(SelbenexNativeManager.inst.mClearCacheId, getCacheSize);
    }

    void OnDestroy() {
        Messenger.RemoveListener("bc_login_success", AlreadyLogin);
        Messenger.RemoveListener("BC_OK_TO_LOGOUT", mSelectToLogOutEvent);
        SelbenexNativeManager.inst.UnregisterOperationCallback(SelbenexNativeManager.inst.mClearCacheId, getCacheSize);
    }

    void Start() {
        btn_text_size_setting.onClick.AddListener(mCLickTextSizeSettingEvent);
        btn_about.onClick.AddListener(mCLickAboutEvent);
        btn_modify_psw.onClick.AddListener(mClickModifyPswEvent);
        btn_loginOut.onClick.AddListener(mClickLoginOutEvent);

        mPhoneBut.onClick.AddListener(mCLickPhoneEvent);
        mQQBut.onClick.AddListener(mCLickQQEvent);
        mWXBut.onClick.AddListener(mCLickWXEvent);
        mWBBut.onClick.AddListener(mCLickWBEvent);
        mCloseMusic.onClick.AddListener(OnClickCloseMuiscBut);

        mEmailBut.onClick.AddListener(OnClickEmileBut);

        mClearCache.onClick.AddListener(OnClickClearCache);
        // A missing value counts as on, so either null or "Yes" shows RemindOn.
        if (RalraRix.GetCacheData("CloseMusic") == null || RalraRix.GetCacheData("CloseMusic") == "Yes") {
            RemindImage.sprite = RemindOn;
        } else {
            RemindImage.sprite = RemindOff;
        }

        // Request "1" asks the native layer for its cache size. Any exception is discarded and
        // leaves mCacheSize unchanged.
        try {
            SelbenexNativeManager.inst.ClearCacheFromMobile("1");
        } catch {
        }
    }

    void mCLickTextSizeSettingEvent() {
        if (!RalraRix.JudgeLogin(false)) {
            return;
        }
        ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/PersonCenter/DialogTextSizeSetting"), null, Transition.PushInFromTop, null, true);
    }

    /// <summary>
    /// Refreshes the phone and email labels each time the view is shown. With no userInfo, or an
    /// empty value, the label shows the bind prompt text, and mCLickPhoneEvent later compares the
    /// label against that text.
    /// </summary>
    public override void OnViewShown(object data, object result) {

        if (MireDex.userInfo == null) {
            mPhoneText.text = "绑定手机号";
            mEmailText.text = "绑定邮箱";
        }
        else {
            if (string.IsNullOrEmpty(MireDex.userInfo.getPhone())) {
                mPhoneText.text = "绑定手机号";
            }
            else {
                mPhoneText.text = MireDex.userInfo.getPhone();
            }
            if (string.IsNullOrEmpty(MireDex.userInfo.getEmail())) {
                mEmailText.text = "绑定邮箱";
            }
            else {
                mEmailText.text = MireDex.userInfo.getEmail();
            }
        }
    }

    void mClickLoginOutEvent() {
        // An isLogin of 0 opens the login window. Otherwise DialogConfig opens, and the logged-out
        // state itself is applied in mSelectToLogOutEvent when BC_OK_TO_LOGOUT is broadcast.
        if (MireDex.isLogin == 0) {
            ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/Login/Login"), null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeInBack, false);
        }
        else {
            SelbenexUtil.Log("退出登录点击太弹框了=============");
            ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/PersonCenter/DialogConfig"), null, Transition.PushInFromTop, null, false);
        }

    }

    void mClickModifyPswEvent() {
        ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/PersonCenter/ModifyPasswordActivity"), null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeInBack, false);
    }

    //关于我们
    void mCLickAboutEvent() {
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/PersonCenter/AboutActivity"), null, Transition.PushInFromBottom, null, true);
    }

    void mCLickPhoneEvent() {
        if (!RalraRix.JudgeLogin(false)) {
            return;
        }

        GameObject obj = SelbenexUtil.Instantiate("UIPrefabs/PersonCenter/EditPhone");
        var phone = obj.GetComponent<EditPhone>();
        // The edit mode follows the label text set by OnViewShown or AlreadyLogin: the bind prompt
        // gives type 1, and a shown number gives type 2.
        if ("绑定手机号".Equals(mPhoneText.text)) {
            phone.type = 1;
        }
        else {
            phone.type = 2;
        }

        ViewManager.inst.ShowMaskWindow(obj, null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeInBack, false);
    }

    void mCLickQQEvent() {
        // The unbound label set by OnRequestSuccess decides the path. If unbound, a native login
        // starts with code 1. If bound, a removal is posted with server type "3" and the openid
        // from mData[0]. The native code and the server type are different numbers.
        if ("未绑定".Equals(mQQText.text)) {
            mThirdPartyLoginId = SelbenexNativeManager.inst.ThirdPartyLogin(1);
            SelbenexNativeManager.inst.RegisterOperationCallback(mThirdPartyLoginId, ThirdPartyLoginFromMobile);
        }
        else {
            // Skips removal silently unless mData holds the three-entry list.
            if (mData.Count != 3) {
                return;
            }

            var item = mData[0];
            RequestRemoveMemberBind("3", item.optString("openid"));
        }
    }

    void mCLickWXEvent() {
        if ("未绑定".Equals(mWXText.text)) {
            // Same flow as QQ, but with native code 2, server type "4" and mData[1].
            mThirdPartyLoginId = SelbenexNativeManager.inst.ThirdPartyLogin(2);
            SelbenexNativeManager.inst.RegisterOperationCallback(mThirdPartyLoginId, ThirdPartyLoginFromMobile);
        }
        else {
            if (mData.Count != 3) {
                return;
            }

            var item = mData[1];
            RequestRemoveMemberBind("4", item.optString("openid"));
        }
    }

    void mCLickWBEvent() {
        if ("未绑定".Equals(mWBText.text)) {
            // Same flow as QQ, but with native code 3, server type "5" and mData[2].
            mThirdPartyLoginId = SelbenexNativeManager.inst.ThirdPartyLogin(3);
            SelbenexNativeManager.inst.RegisterOperationCallback(mThirdPartyLoginId, ThirdPartyLoginFromMobile);
        }
        else {
            if (mData.Count != 3) {
                return;
            }

            var item = mData[2];
            RequestRemoveMemberBind("5", item.optString("openid"));
        }
    }

    void mCLickEmail() {
        if ("未绑定".Equals(mWBText.text)) {
            mThirdPartyLoginId = SelbenexNativeManager.inst.ThirdPartyLogin(3);
            SelbenexNativeManager.inst.RegisterOperationCallback(mThirdPartyLoginId, ThirdPartyLoginFromMobile);
        }
        else {
            if (mData.Count != 3) {
                return;
            }

            var item = mData[2];
            RequestRemoveMemberBind("5", item.optString("openid"));
        }
    }

    /// <summary>
    /// A result of "0" carries JSON with type, openid and name, and these are forwarded to
    /// addMemberBind. A result of "1" shows a failure dialog, and any other result does nothing.
    /// The callback is unregistered in every case, so one login answers only once.
    /// </summary>
    private void ThirdPartyLoginFromMobile(string result, string resultData) {
        if ("0".Equals(result)) {
            var data = JsonMapper.ToObject(resultData);
            var type = data.optString("type");
            var openid = data.optString("openid");
            var name = data.optString("name");
            RequestAddMemberBind(type, openid, name);
        }
        else if ("1".Equals(result)) {
            ViewManager.inst.ShowDialog("抱歉!绑定失败~");
        }

        SelbenexNativeManager.inst.UnregisterOperationCallback(mThirdPartyLoginId, ThirdPartyLoginFromMobile);
    }

    void OnClickCloseMuiscBut() {
        if (!RalraRix.JudgeLogin(false)) {
            return;
        }

        // The sprite on screen is the state, so the toggle compares sprite identity and writes the
        // matching "CloseMusic" value to PlayerPrefs.
        if (RemindImage.sprite == RemindOff) {
            RemindImage.sprite = RemindOn;
            PlayerPrefs.SetString("CloseMusic", "Yes");
        }
        else {
            RemindImage.sprite = RemindOff;
            PlayerPrefs.SetString("CloseMusic", "No");
        }
    }


    void OnClickClearCache() {
        // Clears the contents of persistentDataPath and leaves the folder itself in place.
        StartCoroutine(DelectDir(Application.persistentDataPath));
    }

    /// <summary>
    /// Recursively sums file sizes in bytes and returns 0 for a missing path. For example, a folder
    /// holding a 1000-byte file and a subfolder with a 500-byte file gives 1500.
    /// </summary>
    static long GetDirectoryLength(string path) {
        if (!Directory.Exists(path))
            return 0;
        long size = 0;

        DirectoryInfo info = new DirectoryInfo(path);

        FileInfo[] infos = info.GetFiles();
        foreach (var item in infos) {
            size += item.Length;
        }

        DirectoryInfo[] dirInfos = info.GetDirectories();
        if (dirInfos.Length > 0) {
            for (int i = 0; i < dirInfos.Length; i++) {
                size += GetDirectoryLength(dirInfos[i].FullName);
            }
        }

        return size;
    }

    /// <summary>
    /// Deletes one top-level entry per frame, and each subdirectory goes whole with recursive
    /// delete. After the loop it tells the native side "2" and sets the label to "0M" without
    /// measuring again. An exception partway through ends the coroutine before the toast.
    /// </summary>
    IEnumerator DelectDir(string srcPath) {
        DirectoryInfo dir = new DirectoryInfo(srcPath);
        FileSystemInfo[] fileinfo = dir.GetFileSystemInfos();

        foreach (FileSystemInfo i in fileinfo) {
            if (i is DirectoryInfo) {
                DirectoryInfo subdir = new DirectoryInfo(i.FullName);
                subdir.Delete(true);
            }
            else {
                File.Delete(i.FullName);
            }

            yield return new WaitForEndOfFrame();
        }
        SelbenexNativeManager.inst.ClearCacheFromMobile("2");
        mCacheSize.text = "0M";
        ViewManager.inst.ShowToast("清除缓存成功~");
    }

    /// <summary>
    /// Runs on bc_login_success. It requests the binding list, fills the phone label and switches
    /// the logout button to its logged-in text, sprite and password button.
    /// </summary>
    private void AlreadyLogin() {
        RequestMemberBind();

        if (string.IsNullOrEmpty(MireDex.userInfo.getPhone())) {
            mPhoneText.text = "绑定手机号";
        }
        else {
            mPhoneText.text = MireDex.userInfo.getPhone();
        }

        btn_loginOut.GetComponentInChildren<Text>().text = "账号退出";
        btn_loginOut.GetComponent<Image>().sprite = img_loginout;
        btn_modify_psw.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clears the labels and the cached password and resets the global login state before
    /// broadcasting bc_login_out. Listeners therefore see isLogin 0 and a fresh UserInfo.
    /// </summary>
    void mSelectToLogOutEvent() {
        mPhoneText.text = string.Empty;
        mQQText.text = string.Empty;
        mWXText.text = string.Empty;
        mWBText.text = string.Empty;
        SelbenexUtil.Log("检测用户的登录账号是否存在============" + RalraRix.GetCacheData("Key_User_Account"));
        RalraRix.ClearCacheData("Key_User_Password");
        MireDex.isLogin = 0;
        MireDex.SelectBaby = null;
        MireDex.userInfo = new UserInfo();

        btn_loginOut.GetComponentInChildren<Text>().text = "立即登录";
        btn_loginOut.GetComponent<Image>().sprite = img_login;
        btn_modify_psw.gameObject.SetActive(false);
        Messenger.Broadcast("bc_login_out");
        MainActivity.NeedInsurance = true;

    }

    /// <summary>
    /// Only replies with type "1" update the label. The native size is added as megabytes to the
    /// local directory bytes converted to megabytes. For example, 3,145,728 bytes is 3.00, and with
    /// size "1.5" the label reads "4.50 M". If parsing fails, TryParse leaves size at 0, so only
    /// the local size shows.
    /// </summary>
    private void getCacheSize(string result, string resultData) {
        var data = JsonMapper.ToObject(resultData);
        if ("1".Equals(data.optString("type"))) {
            float size = 0;
            if (float.TryParse(data.optString("size"), out size)) {
                mCacheSize.text = string.Format("{0:N2} ", (GetDirectoryLength(Application.persistentDataPath) / 1024f / 1024f) + size) + "M";
            }
            else {
                mCacheSize.text = string.Format("{0:N2} ", (GetDirectoryLength(Application.persistentDataPath) / 1024f / 1024f) + size) + "M";
            }
        }
    }

    /// <summary>
    /// The userid and token come from MireDex.userInfo, and OnRequestSuccess handles the reply.
    /// </summary>
    private void RequestMemberBind() {
        var data = new JsonData();
        data["userid"] = MireDex.userInfo.getUid();
        data["token"] = MireDex.userInfo.getToken();
        mRequest.RequestUrlByPost("/webservice/getMemberBindList", data, "1");
    }

    /// <summary>
    /// The type is passed on exactly as the native login returned it.
    /// </summary>
    private void RequestAddMemberBind(string type, string openid, string name) {
        var data = new JsonData();
        data["userid"] = MireDex.userInfo.getUid();
        data["token"] = MireDex.userInfo.getToken();
        data["type"] = type;
        data["openid"] = openid;
        data["nickname"] = name;

        mRequest.RequestUrlByPost("/webservice/addMemberBind", data, "1");
    }
    private void RequestRemoveMemberBind(string type, string openid) {
        var data = new JsonData();
        data["userid"] = MireDex.userInfo.getUid();
        data["token"] = MireDex.userInfo.getToken();
        data["type"] = type;
        data["openid"] = openid;
        mRequest.RequestUrlByPost("/webservice/removeMemberBind", data, "1");
    }


    private void OnClickEmileBut() {
        if (!RalraRix.JudgeLogin(false)) {
            return;
        }

        ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/PersonCenter/DialogBindEmail"), null, Transition.PushInFromTop, null, true);
    }

    void OnclickInputFieldSave(object data) {
    }

    #region ISelbenexHttpReceiver

    /// <summary>
    /// A list of exactly three entries is applied. Any other count leaves the labels and mData with
    /// their earlier values. Each row shows the nickname when its openid is non-empty and the
    /// unbound label otherwise.
    /// </summary>
    public void OnRequestSuccess(string url, JsonData data) {
        if (url.Equals("/webservice/getMemberBindList")) {
            Debug.Log("获取第三方登录账号信息" + data.ToJson());
            var list = data["list"];
            if (list.Count != 3) {
                return;
            }

            mData = list;
            var qq = list[0];
            if (string.IsNullOrEmpty(qq.optString("openid"))) {
                mQQText.text = "未绑定";
            }
            else {
                mQQText.text = qq.optString("nickname");
            }

            var wx = list[1];
            if (string.IsNullOrEmpty(wx.optString("openid"))) {
                mWXText.text = "未绑定";
            }
            else {
                mWXText.text = wx.optString("nickname");
            }

            var wb = list[2];
            if (string.IsNullOrEmpty(wb.optString("openid"))) {
                mWBText.text = "未绑定";
            }
            else {
                mWBText.text = wb.optString("nickname");
            }
        }
        else if (url.Equals("/webservice/addMemberBind")) {
            // After an add or a remove, the list is requested again so the labels and mData follow
            // the server.
            ViewManager.inst.ShowDialog("绑定成功~");

            RequestMemberBind();
        }
        else if (url.Equals("/webservice/removeMemberBind")) {
            ViewManager.inst.ShowDialog("解除绑定成功~");
            RequestMemberBind();
        }
    }

    /// <summary>
    /// Errors from all three endpoints go to RalraRix.HandleError, and the labels stay as they
    /// were.
    /// </summary>
    public void OnRequestError(string url, string status, string msg) {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestStart(string url) {
    }

    public void OnRequestEnd(string url) {
    }


    public override void OnCoveredAnimation() {
    }

    public override void OnResumeAnimation() {
    }

    #endregion
}
