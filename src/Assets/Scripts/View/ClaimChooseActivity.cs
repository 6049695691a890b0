/*
 * Lets the user pick one of three insurance types and then routes on the record's type_code. The
 * type starts at "0", and each toggle sets "1", "2" or "3" when switched on; Next refuses while
 * the type is still "0". With type_code "1", Next opens the claim form with the record. With "2",
 * it opens the native upload screen directly for the record's regist_no, and this view hides when
 * that screen reports back. OnDestroy unregisters that callback.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ClaimChooseActivity : SelbenexView {

    public Button btn_next;

    public Toggle tg_1;
    public Toggle tg_2;
    public Toggle tg_3;

    public Button btn_back;
    public Button btn_home;

    private JsonData mData;
    private string OpenInsuranceLoadImgUiId;
    /// <summary>
    /// "0" means nothing is chosen yet. Switching a toggle off never resets it, so the last toggle
    /// turned on wins.
    /// </summary>
    private string type="0";
    void Start() {
        tg_1.onValueChanged.AddListener(mTg1ChangeEvent);
        tg_2.onValueChanged.AddListener(mTg2ChangeEvent);
        tg_3.onValueChanged.AddListener(mTg3ChangeEvent);
        
        btn_next.onClick.AddListener(mClickNextEvent);
        btn_back.onClick.AddListener(mClickBackEvent);
        btn_home.onClick.AddListener(mClickHomeEvent);
    }

    public override void OnViewShown(object data, object result) {
        if(data!=null) {
            mData = (JsonData)data;
            Debug.LogWarning("个人保险信息数据为~~~~" + mData.ToJson());
        } else {
            // Without a record there is nothing to route, so the view hides at once.
            ViewManager.inst.HideWindow(gameObject);
        }
    }

    void OnDestroy() {
        if(!string.IsNullOrEmpty(OpenInsuranceLoadImgUiId) && Messenger.eventTable.ContainsKey(OpenInsuranceLoadImgUiId)) {
            SelbenexNativeManager.inst.UnregisterOperationCallback(OpenInsuranceLoadImgUiId , mLoadImgFInish);
        }
    }


    private void mClickHomeEvent() {
        RalraRix.BackToMainUi();
    }
    private void mClickBackEvent() {
        ViewManager.inst.HideWindow(gameObject);
    }

    private void mClickNextEvent() {
        if("0".Equals(type)) {
            ViewManager.inst.ShowToast("请先选择保险类型");
            return;
        }

        string code = mData.optString("type_code");
        if(string.IsNullOrEmpty(code)) {
            Debug.LogError("type_code is null");
            return;
        }
        // mData is the JsonData instance the caller passed, so this also adds "type" to the
        // caller's record.
        mData["type"] = type;
        if("1".Equals(code)) {
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/New/Insurance/LiPei/ClaimApplyActivity"), mData, Transition.PushInFromBottom);
        } else if("2".Equals(code)) {
            // Uses the record's existing regist_no, so this branch needs a case that was already
            // reported.
            OpenInsuranceLoadImgUiId = SelbenexNativeManager.inst.OpenInsuranceLoadImgUi(mData.optString("type"),mData.optString("regist_no"));
            SelbenexNativeManager.inst.RegisterOperationCallback(OpenInsuranceLoadImgUiId,mLoadImgFInish);
        }
    }


    /// <summary>
    /// Hides on any result, unlike the claim form, which closes only on "0".
    /// </summary>
    private void mLoadImgFInish(string arg1, string arg2) {
        ViewManager.inst.HideWindow(gameObject);
    }

    private void mTg1ChangeEvent(bool arg0) {
        if(arg0) {
            SelbenexUtil.Log("选中了tg1 ======== ");
            type = "1";
        }
    }

    private void mTg2ChangeEvent(bool arg0) {
        if(arg0) {
            SelbenexUtil.Log("选中了tg2 ======== ");
            type = "2";
        }
    }
    private void mTg3ChangeEvent(bool arg0) {
        if(arg0) {
            SelbenexUtil.Log("选中了tg3 ======== ");
            type = "3";
        }
    }
}
