/*
 * Shows one family's details and member list and lets the family's creator rename it, change its
 * picture and manage members, while any viewer can change their own role. OnViewShown stores the
 * JSON passed in, posts the member-list request and fills the labels. Every HTTP reply comes back
 * through OnRequestSuccess, which routes by URL to one of the HandlerJson methods. mHomeData is
 * shared by every request builder, so OnViewShown must run before any button handler that reads
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;


public class LDMangertHomeInfoActivity : SelbenexView, ISelbenexHttpReciever, ISelbenexHttpUploadReciever
{
	public Button mHomeNameBut;
	public Button btn_manger, btn_update_my_role;
	public Button mChildAccountBut;
	public Button mBackBut;
    public Button mHeaderBut;
    public RectTransform content ;

    public RawImage iv_img;
    public Image iv_data;
    public Text tv_role, tv_hme_name, tv_relation, tv_home_name;

    /// <summary>
    /// Operation id returned by GetImageFromMobile; OnImageLoaded uses it to unregister the same
    /// callback it was registered under.
    /// </summary>
    private string mGetImageFromMobileOperationId;

	public GridLayoutGroup layout;

	private SelbenexHttpRequest request;
	private JsonData mHomeData;
	private int count = 0;
	/// <summary>
	/// Cached role dictionary; while it is null, clicking the role button fetches it instead of
	/// opening the dialog.
	/// </summary>
	private List<object> textData;
	/// <summary>
	/// Member rows currently under layout; they are destroyed and rebuilt on every member-list
	/// reply.
	/// </summary>
	private List<GameObject> goList;
    private SelbenexImageDownloader mHeaderDown;

    /// <summary>
    /// Name shown for the family, set from the data in ShowData or from the rename dialog, and
    /// handed back as the result when the view is hidden.
    /// </summary>
    private string mChangeHomeName;

	private void Start ()
	{
		goList = new List<GameObject> ();

		// The request component reports to this view, so every reply and error reaches the
		// callbacks below.
		request = gameObject.AddComponent<SelbenexHttpRequest> ();
		request.SetReciever (this);

        mHeaderDown = iv_img.gameObject.AddComponent<SelbenexImageDownloader>();

		mHomeNameBut.onClick.AddListener (OnClickMyHomeName);
		btn_manger.onClick.AddListener (OnClickManager);
        btn_update_my_role.onClick.AddListener(mCLickUpdateRoleEvent);
		mChildAccountBut.onClick.AddListener (OnClickChildAccountBut);
		mBackBut.onClick.AddListener (OnClickBackBut);
        mHeaderBut.onClick.AddListener(mChangeHeaderImage);
	}
	public override void OnViewShown(object data, object result)
	{
		if (null != data)
        {
            // The same JsonData object is later changed in place by HandlerJson2 and is also
            // passed to the child-account window and each member row.
            mHomeData = (JsonData)data;
            InitData();
            ShowData();
		}
	}
    
        private void ShowData()
        {
            mHeaderDown.Download(mHomeData.optString("imgurl"), 0);
            mChangeHomeName = mHomeData.optString("name");
            tv_hme_name.text = mHomeData.optString("name");
            tv_home_name.text = mHomeData.optString("name");
            tv_relation.text = mHomeData.optString("role_name");
            Debug.LogError("创建者ID    " + mHomeData.optString("create_id"));
            Debug.LogError("我的ID      "+MireDex.userInfo.getUid());
            // Management buttons and a clickable header appear only when the creator id string
            // exactly equals the current user's uid.
            if (mHomeData.optString("create_id").Equals(MireDex.userInfo.getUid()))
            {
                btn_manger.gameObject.SetActive(true);
                mHomeNameBut.gameObject.SetActive(true);
                mChildAccountBut.gameObject.SetActive(true);
                mHeaderBut.interactable = true;
            }
            else
            {
                btn_manger.gameObject.SetActive(false);
                mHomeNameBut.gameObject.SetActive(false);
                mChildAccountBut.gameObject.SetActive(false);
                mHeaderBut.interactable = false;
            }
            
        }
    private void mSelectRoleSuccess(JsonData selectData)
    {
        if(null!=selectData){
            JsonData joson = new JsonData();
            joson["userid"] = MireDex.userInfo.getUid();
            joson["token"] = MireDex.userInfo.getToken();
            joson["family_id"] = mHomeData.optString("id");
            joson["role"] = selectData.optString("value");
            // The reply to editFamily is handled by HandlerJson2, which reloads the member list.
            request.RequestUrlByPost("/webservice/editFamily", joson, "1");
        }

    }
	private void InitData ()
	{
		JsonData joson = new JsonData ();
		joson ["userid"] = MireDex.userInfo.getUid();
		joson ["token"] = MireDex.userInfo.getToken();
		joson ["family_id"] = mHomeData.optString ("id");
        Debug.LogError(mHomeData.optString("id"));
		request.RequestUrlByPost ("/webservice/getFamilyMemberList", joson, "1");
	}
    private void mCLickUpdateRoleEvent()
    {
        // The first click posts getDictionary, and HandlerJson1 calls this method again once the
        // list is cached, so the dialog opens then; later clicks open it directly.
        if (null == textData)
        {
            JsonData joson = new JsonData();
            joson["userid"] = MireDex.userInfo.getUid();
            joson["token"] = MireDex.userInfo.getToken();
            joson["code"] = "FAMILY_ROLE";
            request.RequestUrlByPost("/webservice/getDictionary", joson, "1");
        }
        else
        {
            GameObject mDialogSelectRole = SelbenexUtil.Instantiate("UIPrefabs/MyHome/DialogSelectRole");
            mDialogSelectRole.GetComponent<LDDIalogSelectRole>().SetOnResultCallback(mSelectRoleSuccess);
            ViewManager.inst.ShowMaskWindow(mDialogSelectRole, textData, Transition.PushInFromBottom, null,false);
        }
       
    }
    private void mChangeHeaderImage()
    {     
        mGetImageFromMobileOperationId = SelbenexNativeManager.inst.GetImageFromMobile(1, true,false);  
        SelbenexNativeManager.inst.RegisterOperationCallback(mGetImageFromMobileOperationId, OnImageLoaded);
    }
    private void OnImageLoaded(String result, String resultData)
    {
        // "0" previews the first returned local path and uploads the whole parsed array with the
        // family id as objectId; "1" shows a toast; any other result does neither, but the
        // callback is still unregistered.
        if ("0".Equals(result))
        {
            JsonData resultJson = JsonMapper.ToObject(resultData);
            SelbenexUtil.Log("userImagePath == " + resultJson[0].ToString());
            iv_img.gameObject.AddComponent<SelbenexImageDownloader>().LoadLocalImage(resultJson[0].ToString());
            
            JsonData data = new JsonData();
            data["objectId"] = mHomeData.optString("id");
            data["fileType"] = "8";
            SelbenexUploadManager.inst.HttpUploadImages("http://api.example/webservice/uploadFile", resultJson, this, data);
        }
        else if ("1".Equals(result))
        {
            ViewManager.inst.ShowToast("上传失败");
        }
        SelbenexNativeManager.inst.UnregisterOperationCallback(mGetImageFromMobileOperationId, OnImageLoaded);
    }
    private void OnClickManager()
    {
        Text tex = btn_manger.GetComponent<Text>();
        // The broadcast carries the label text before it toggles; text matching neither literal is
        // broadcast but left unchanged.
        Messenger.Broadcast<string>("ShowDeleteImage", tex.text);
        if ("管理".Equals(tex.text))
        {
            tex.text = "完成";
        }
        else if ("完成".Equals(tex.text))
        {
            tex.text = "管理";
        }
    }
    private void OnClickMyHomeName()
    {
        // The dialog starts empty, and the entered text arrives in OnclickInputFieldSave.
        ViewManager.inst.ShowInputFieldDialog(string.Empty, OnclickInputFieldSave, "保存");
    }
    private void OnClickChildAccountBut()
	{
		ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate ("UIPrefabs/MyHome/ChildAccountList"), mHomeData, Transition.PushInFromBottom);
	}
	private void OnClickBackBut()
	{
        // Passing mChangeHomeName lets the caller receive the latest name.
        ViewManager.inst.HideWindow(this.gameObject, mChangeHomeName, Transition.PushOutToBottom);
	}

	#region ISelbenexHttpReciever implementation
	public void OnRequestError (string url, string status, string msg)
	{
        RalraRix.HandleError(status, msg);
	}

	public void OnRequestSuccess (string url, JsonData data)
	{
		// These checks are separate ifs, so an editFamily reply runs both HandlerJson2 and the
		// name-label update below.
		if ("/webservice/getFamilyMemberList".Equals (url)) {
			SelbenexUtil.Log ("获取家庭成员信息成功" + data.ToJson ());
			HandlerJson (data["list"]);
		}
        if ("/webservice/getDictionary".Equals(url))
        {
            HandlerJson1(data["list"]);
        }
        if ("/webservice/editFamily".Equals(url))
        {
            HandlerJson2(data["family"]);
        }
        // The else-if binds to this editFamily check, so the uploadFile branch is tested only for
        // other URLs.
        if ("/webservice/editFamily".Equals(url))
        {
            tv_hme_name.text = mChangeHomeName;
        }
        else if ("http://api.example/webservice/uploadFile".Equals(url))
        {
            SelbenexUtil.Log("上传成功===========" + data.ToJson());
            
            ViewManager.inst.ShowDialog("上传成功", null, null);
        }

        
	}

	public void OnRequestStart (string url)
	{
		// Each request shows the loading overlay, and OnRequestEnd hides it.
		ViewManager.inst.ShowLoading ();
	}

	public void OnRequestEnd (string url)
	{
		ViewManager.inst.HideLoading ();
	}
	#endregion
	private void HandlerJson(JsonData data)
	{
		// Each pass removes index 0 while iMax holds the starting count, so the list is fully
		// drained.
		if (goList.Count > 0) {
			for (int i = 0, iMax = goList.Count; i < iMax; i++) {
                UnityEngine.Object.Destroy(goList[0]);
				goList.RemoveAt (0);
			}
		} 
		for (int i = 0; i < data.Count; i++) {
			GameObject obj = SelbenexUtil.Instantiate ("UIPrefabs/MyHome/MemberOfFamilyLayout");
			obj.GetComponent<MemberOfFamilyLayout> ().setDataShow (mHomeData, data [i]);
			// Setting parent this way keeps world transform, so the scale is reset to one
			// afterwards.
			obj.transform.parent = this.layout.transform;
			obj.transform.localScale = Vector3.one;
			goList.Add (obj);
		}
        // Rows are five wide with integer division: for 7 members, 7/5 = 1, giving 1*186 + 320 +
        // 2*30 = 566; for 0 members the height is 350.
        content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (float)(goList.Count / 5 * 186 + 320 + (goList.Count / 5 + 1) * 30));
	}
    private void HandlerJson1(JsonData data)
    {
         // The cache is replaced, and the following call now finds textData non-null and opens the
         // selection dialog.
         textData = new List<object>();
        for (int i = 0; i < data.Count; i++)
        {
            textData.Add(data[i]);
        }
        mCLickUpdateRoleEvent();   
    }
    private void HandlerJson2(JsonData data)
    {
        tv_role.text =data.optString("role_name");
        // Writing role_name back into mHomeData keeps the shared object current before InitData
        // reloads the rows that read it.
        mHomeData["role_name"] = data.optString("role_name");
        InitData();
    }
    private void OnclickInputFieldSave(object data)
    {

        // The label is only updated when the editFamily reply arrives, but this field changes
        // immediately.
        mChangeHomeName = data.ToString();
        JsonData joson = new JsonData();
        joson["userid"] = MireDex.userInfo.getUid();
        joson["token"] = MireDex.userInfo.getToken();
        joson["family_id"] = mHomeData.optString("id");
        joson["name"] = data.ToString();
        request.RequestUrlByPost("/webservice/editFamily", joson, "1");

    }
        /// <summary>
        /// Upload progress callback; it leaves the view unchanged.
        /// </summary>
        public void OnProcess(float processValue)
        {
          
        }
}
