/*
 * Drives the settings screen: it shows the bound phone and email, persists a music toggle and a
 * three-step text size, deletes the contents of the app's persistent data folder, and switches the
 * login button between log-in and log-out. Awake wires the buttons and toggles, subscribes to the
 * login-success and logout-confirm messages, and registers a native cache callback; OnDestroy
 * removes those three registrations. Start calls ClearCacheFromMobile with "1", fills the controls
 * from cached settings, then applies the logged-in or logged-out state according to
 * MireDex.isLogin. Native replies of type "1" reach getCacheSize, which adds the native size to
 * the folder size computed here.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using Selbenex;
using LitJson;
using System.Runtime.CompilerServices;

public class NewSetting : SelbenexView,ISelbenexHttpReciever {
    public Text mPhoneText;
    public Button mPhoneBut;
    public Text mEmailText;
    public Button mEmailBut;
    public Button btn_loginOut;
    public Toggle mCloseMusic;
    public Toggle mMinSize;
    public Toggle mMidSize;
    public Toggle mMaxSize;
    public Button mAboutBut;
    public Button mModifyPsw;
    public Button mClearCache;
    public Text mCacheSize;
    private SelbenexHttpRequest mRequest;
    /// <summary>
    /// Current text-size choice: "1" small, "2" medium, "3" large, matching the three toggles; "2"
    /// stays in effect when nothing has been cached.
    /// </summary>
    private string type="2";

    private string mThirdPartyLoginId;
    private JsonData mData;

	private void Awake(){
        // The request component is added to this object and reports back through the
        // ISelbenexHttpReciever methods at the end of this class.
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
        btn_loginOut.onClick.AddListener(mClickLoginOutEvent);
        mPhoneBut.onClick.AddListener(mCLickPhoneEvent);
        mEmailBut.onClick.AddListener(OnClickEmileBut);
        mCloseMusic.onValueChanged.AddListener(OnClickCloseMuiscBut);
        mAboutBut.onClick.AddListener(mCLickAboutEvent);
        mModifyPsw.onClick.AddListener(mClickModifyPswEvent);
        mClearCache.onClick.AddListener(OnClickClearCache);
        mMinSize.onValueChanged.AddListener(OnClickMinSize);
        mMidSize.onValueChanged.AddListener(OnClickMidSize);
        mMaxSize.onValueChanged.AddListener(OnClickMaxSize);
        Messenger.AddListener("bc_login_success", AlreadyLogin);
        Messenger.AddListener("BC_OK_TO_LOGOUT", mSelectToLogOutEvent);
        // Registered under mClearCacheId so native cache replies reach getCacheSize; the
        // unregister in OnDestroy must use the same id and delegate.
        SelbenexNativeManager.inst.RegisterOperationCallback(SelbenexNativeManager.inst.mClearCacheId, getCacheSize);
    }
    void OnDestroy()
    {
        Messenger.RemoveListener("bc_login_success", AlreadyLogin);
        Messenger.RemoveListener("BC_OK_TO_LOGOUT", mSelectToLogOutEvent);
        SelbenexNativeManager.inst.UnregisterOperationCallback(SelbenexNativeManager.inst.mClearCacheId, getCacheSize); 
    }

    void  Start(){
        // The empty catch keeps a failing native call from stopping ShowData and the login-state
        // setup below.
        try
        {
            SelbenexNativeManager.inst.ClearCacheFromMobile("1");
        }
        catch { }
        ShowData();
        // Only 1 counts as logged in; any other value takes the logout path, which also resets the
        // user data held in MireDex.
        if (MireDex.isLogin == 1)
        {
            AlreadyLogin();
        }
        else
        {
            mSelectToLogOutEvent();
        }
    }

    private void ShowData() { 
        // Without a user object both labels show their bind prompts; mCLickPhoneEvent later
        // compares the phone label with that exact prompt to choose its mode.
        if (MireDex.userInfo == null)
        {
            mPhoneText.text = "绑定手机号";
            mEmailText.text = "绑定邮箱";
        }
        else
        {

            if (string.IsNullOrEmpty(MireDex.userInfo.getPhone()))
            {
                mPhoneText.text = "绑定手机号";
            }
            else
            {
                mPhoneText.text = MireDex.userInfo.getPhone();
            }
            if (string.IsNullOrEmpty(MireDex.userInfo.getEmail()))
            {
                mEmailText.text = "绑定邮箱";
            }
            else
            {
                mEmailText.text = MireDex.userInfo.getEmail();
            }
        }

        // Music defaults to on when nothing is stored; only a stored value other than "Yes" turns
        // it off.
        if (string.IsNullOrEmpty(RalraRix.GetCacheData("CloseMusic")) || RalraRix.GetCacheData("CloseMusic") == "Yes")
        {
            mCloseMusic.isOn = true;
        }else
        {
            mCloseMusic.isOn = false;
        }

        // A stored size replaces the default "2" and is copied into SelbenexConst.textSizeTYpe so
        // other code reads the same value.
        if (!string.IsNullOrEmpty(RalraRix.GetCacheData("KEY_TEXT_SIZE_SETTING_KEY")))
        {
            type = RalraRix.GetCacheData("KEY_TEXT_SIZE_SETTING_KEY");
            SelbenexConst.textSizeTYpe = type;
        }

        // Setting isOn raises the onValueChanged listeners from Awake when the value changes, so
        // this can also run SaveFontSize again; an unrecognised stored value turns no toggle on.
        if ("1".Equals(type))
        {
            mMinSize.isOn = true;
        }else if ("2".Equals(type))
        {
            mMidSize.isOn = true;
        }else if ("3".Equals(type))
        {
            mMaxSize.isOn = true;
        }
    }
	/**
	 * 绑定手机号
	 */
	void mCLickPhoneEvent()
    {
        // JudgeLogin(false) gates the action; when it returns false nothing opens.
        if (!RalraRix.JudgeLogin(false))
        {
            return;
        }

        GameObject prefab = SelbenexUtil.Instantiate("UIPrefabs/PersonCenter/EditPhone");
        EditPhone mPhone = prefab.GetComponent<EditPhone>();
        // The label decides the EditPhone mode: type 1 while it still shows the bind prompt, type
        // 2 when it shows a number.
        if ("绑定手机号".Equals(mPhoneText.text)) { 
            mPhone.type = 1;
        }else{
            mPhone.type = 2;
        }
        ViewManager.inst.ShowMaskWindow(prefab, null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeInBack, false);

	}
	/**
	 * 绑定邮箱
	 */
    void OnClickEmileBut() {
        if (!RalraRix.JudgeLogin(false))
        {
            return;
        }
        ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/PersonCenter/DialogBindEmail"), null, Transition.PushInFromTop, null, true);
	}

    /// <summary>
    /// Stores "Yes" or "No", the same values ShowData compares when restoring the toggle.
    /// </summary>
    void OnClickCloseMuiscBut(bool isOn) {
        if (isOn)
        {
            PlayerPrefs.SetString("CloseMusic", "Yes");
        }
        else {
            PlayerPrefs.SetString("CloseMusic", "No");
        }
    }

    /// <summary>
    /// SaveFontSize runs for both on and off events, but type changes only when a toggle turns on,
    /// so an off event saves the current choice again.
    /// </summary>
    void OnClickMinSize(bool isOn) {
        if (isOn){
            type = "1";
        }
        SaveFontSize();
    }

    void OnClickMidSize(bool isOn)
    {
        if (isOn)
        {
            type = "2";
        }
        SaveFontSize();
    }
    void OnClickMaxSize(bool isOn)
    {
        if (isOn)
        {
            type = "3";
        }
        SaveFontSize();
    }

    /// <summary>
    /// Saves type to the cache, mirrors it into SelbenexConst and forwards it to native code; a
    /// failure in the native send is caught so the local save still stands.
    /// </summary>
    void SaveFontSize()
    {
        RalraRix.StorageCacheData("KEY_TEXT_SIZE_SETTING_KEY", type);
        SelbenexConst.textSizeTYpe = type;
        try
        {
            SelbenexNativeManager.inst.SendTextSizeTYpeToMobile(SelbenexConst.textSizeTYpe);
        }catch{}

    }

    /**
		 * 关于我们
		 */
    void mCLickAboutEvent()
    {

        GameObject prefab = SelbenexUtil.Instantiate("UIPrefabs/PersonCenter/AboutActivity");
        ViewManager.inst.ShowWindow(prefab, null, Transition.PushInFromBottom, null, true);

	}
	
	/**
	 * 修改密码
	 */
    void mClickModifyPswEvent()
    {
        GameObject prefab = SelbenexUtil.Instantiate("UIPrefabs/PersonCenter/ModifyPasswordActivity");
        ViewManager.inst.ShowMaskWindow(prefab, null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeInBack, false);
	}

	/**
	 * 清除缓存
	 */
    void OnClickClearCache()
    {
        // Deletion runs as a coroutine over the persistent data path so the work is spread across
        // frames.
        StartCoroutine(DelectDir(Application.persistentDataPath));
    }

    /// <summary>
    /// 计算文件夹大小
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    private static long GetDirectoryLength(string path)
    {
        if (!Directory.Exists(path))
            return 0;
        long size = 0;
        DirectoryInfo di = new DirectoryInfo(path);
        FileInfo[] fileInfo = di.GetFiles();
        foreach (FileInfo fi in fileInfo)
        {
            size += fi.Length;
        }
        DirectoryInfo[] dis = di.GetDirectories();
        if (dis.Length > 0)
        {
            for (int i = 0; i < dis.Length; i++)
            {
                size += GetDirectoryLength(dis[i].FullName);
            }
        }

        return size;
    }


    /// <summary>
    /// Deletes each top-level entry of srcPath, subdirectories recursively, waiting for the end of
    /// a frame after each; srcPath itself remains. Afterwards it calls ClearCacheFromMobile with
    /// "2", sets the label to 0M and shows a toast. An exception from a delete ends the coroutine
    /// before those updates.
    /// </summary>
    IEnumerator DelectDir(string srcPath)
    {
        DirectoryInfo dir = new DirectoryInfo(srcPath);
        FileSystemInfo[] fileinfo = dir.GetFileSystemInfos();  //返回目录中所有文件和子目录
        foreach (FileSystemInfo i in fileinfo)
        {

            if (i is DirectoryInfo)            //判断是否文件夹
            {
                DirectoryInfo subdir = new DirectoryInfo(i.FullName);
                subdir.Delete(true);          //删除子目录和文件
            }
            else
            {
                File.Delete(i.FullName);      //删除指定文件
            }

            yield return new WaitForEndOfFrame();
        }
        SelbenexNativeManager.inst.ClearCacheFromMobile("2");
        mCacheSize.text = "0M";
        ViewManager.inst.ShowToast("清除缓存成功~");

    }


	//退出登录
    void mClickLoginOutEvent()
    {
        
        // When logged out the button opens the login window; when logged in it opens a confirm
        // dialog, and the logout itself runs in mSelectToLogOutEvent when BC_OK_TO_LOGOUT is
        // broadcast.
        if (MireDex.isLogin == 0)
        {
            ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/Login/Login"), null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeInBack, false);
            return;
        }
        ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/New/Common/NewDialogConfig"), null, Transition.PushInFromTop, null, false);
       
    }

    /// <summary>
    /// Applies the logged-in state: requests the bind list, refreshes the phone label, relabels the
    /// button for logout and shows the change-password button. It reads MireDex.userInfo without a
    /// null check.
    /// </summary>
    void AlreadyLogin()
    {
        RequestMemberBind();
        if (string.IsNullOrEmpty(MireDex.userInfo.getPhone()))
        {
            mPhoneText.text = "绑定手机号";
        }
        else
        {
            mPhoneText.text = MireDex.userInfo.getPhone();
        }
        btn_loginOut.GetComponentInChildren<Text>().text = "账号退出";
        mModifyPsw.gameObject.SetActive(true);
    }

    /// <summary>
    /// Applies the logged-out state: removes the stored password, clears the login flag and
    /// selected baby, replaces userInfo with an empty UserInfo and broadcasts bc_login_out so other
    /// listeners reset. Runs from Start when not logged in and on the BC_OK_TO_LOGOUT message.
    /// </summary>
    void mSelectToLogOutEvent()
    {
        mPhoneText.text = string.Empty;
        SelbenexUtil.Log("检测用户的登录账号是否存在============" + RalraRix.GetCacheData("Key_User_Account"));
        RalraRix.ClearCacheData("Key_User_Password");
        
        MireDex.isLogin = 0;
        MireDex.SelectBaby = null;
        MireDex.userInfo = new UserInfo();
        btn_loginOut.GetComponentInChildren<Text>().text = "立即登录";
        mModifyPsw.gameObject.SetActive(false);
        Messenger.Broadcast("bc_login_out");
        MainActivity.NeedInsurance = true;

	}

    /// <summary>
    /// Only replies with type "1" update the label. It shows the local folder size converted from
    /// bytes to megabytes plus the native size, treated as megabytes, to two decimals: 3145728
    /// bytes and a native 1.5 show "4.50 M". If size does not parse, tempSize stays 0 and only the
    /// local size counts.
    /// </summary>
    void getCacheSize(string result, string resultData)
    {
        JsonData mData = JsonMapper.ToObject(resultData);
        if ("1".Equals(mData.optString("type")))
        {
            float tempSize = 0;
            if (float.TryParse(mData.optString("size"), out tempSize))
            {
                mCacheSize.text = string.Format("{0:N2} ", ((float)GetDirectoryLength(Application.persistentDataPath) / 1024f / 1024f + tempSize)) + "M";
            }
            else
            {
                mCacheSize.text = string.Format("{0:N2} ", ((float)GetDirectoryLength(Application.persistentDataPath) / 1024f / 1024f + tempSize)) + "M";
            }
        }
    }


    /// <summary>
    /// 请求用户绑定的第三方登录
    /// </summary>
    void RequestMemberBind()
    {
        // The bind requests send the user id and token to their endpoint with tag "1", and results
        // come back through the receiver methods below.
        JsonData mData = new JsonData();
        mData["userid"] = MireDex.userInfo.getUid();
        mData["token"] = MireDex.userInfo.getToken();
        mRequest.RequestUrlByPost("/webservice/getMemberBindList", mData, "1");
    }

    /// <summary>
    /// 添加第三方登录账户
    /// </summary>
    void RequestAddMemberBind(string type, string openid, string name)
    {
        JsonData mData = new JsonData();
        mData["userid"] = MireDex.userInfo.getUid();
        mData["token"] = MireDex.userInfo.getToken();
        mData["type"] = type;
        mData["openid"] = openid;
        mData["nickname"] = name;
        mRequest.RequestUrlByPost("/webservice/addMemberBind", mData, "1");
    }

    /// <summary>
    /// 删除绑定
    /// </summary>
    void RequestRemoveMemberBind(string type, string openid)
    {
        JsonData mData = new JsonData();
        mData["userid"] = MireDex.userInfo.getUid();
        mData["token"] = MireDex.userInfo.getToken();
        mData["type"] = type;
        mData["openid"] = openid;
        mRequest.RequestUrlByPost("/webservice/removeMemberBind", mData, "1");
    }

    #region ISelbenexHttpReciever implementation

    public void OnRequestSuccess(string url, LitJson.JsonData data)
    {
       
    }

    public void OnRequestError(string url, string status, string msg)
    {
        // Errors from any request of this view go to the shared RalraRix.HandleError with the
        // server status and message.
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestStart(string url)
    {
    }

    public void OnRequestEnd(string url)
    {
    }

    #endregion
}
