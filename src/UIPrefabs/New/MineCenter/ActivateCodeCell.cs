/*
 * Shows one activation code in a cached list: the code text plus a button that is either enabled
 * as copy or disabled as used, depending on the item's status. Pressing copy passes the code to a
 * native clipboard call and registers a callback under the handle it returns. The callback shows a
 * toast on success and then unregisters itself.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

public class ActivateCodeCell : SelbenexCachedListViewItem {

    public Button btn_copy;
    public Text tv_code;
    public JsonData mData;

    private string ClipboardManagerId;
    public Sprite sp_copy;
    public Sprite sp_already_user;
    private SelbenexImageDownloader mImageDownloader;
    void Start () {
        btn_copy.onClick.AddListener(mSelectEvent);
    }

    /// <summary>
    /// The handle is kept in a field so mCopyResult can unregister with the same value; a second
    /// press before the reply overwrites it.
    /// </summary>
    private void mSelectEvent(){
        ClipboardManagerId = SelbenexNativeManager.inst.ClipboardManager("1", mData.optString("code"));
        SelbenexNativeManager.inst.RegisterOperationCallback(ClipboardManagerId, mCopyResult);
    }

    /// <summary>
    /// A null item returns early, so the cell keeps showing whatever data it had before.
    /// </summary>
    public override void UpdateViewWithData(object data, int index) {
        if (data == null){
            return;
        }
        mData = (JsonData)data;
        ShowData();
    }

    private void mCopyResult(string resultStatus, string result){
        SelbenexUtil.Log("获取成功， ====   "+result);
        if ("0".Equals(resultStatus)) {
            JsonData resultData = JsonMapper.ToObject(result);
            string type = resultData.optString("type");
            // The toast appears only when the native status is "0" and the returned type is "1".
            if (!string.IsNullOrEmpty(type) && "1".Equals(type)){
                ViewManager.inst.ShowToast("复制成功");
            }
        }
        SelbenexNativeManager.inst.UnregisterOperationCallback(ClipboardManagerId, mCopyResult);
    }  

    private void ShowData(){
        tv_code.text = mData.optString("code");
        // Only a status of "0" enables copying; any other status, including a missing one, marks
        // the code as used and disables the button.
        if ("0".Equals(mData.optString("status")))
        {
            btn_copy.GetComponentInChildren<Text>().text  = "复制";
            btn_copy.GetComponent<Image>().sprite = sp_copy;
            btn_copy.interactable = true;
        }
        else
        {
            btn_copy.GetComponentInChildren<Text>().text  = "已使用";
            btn_copy.GetComponent<Image>().sprite = sp_already_user;
            btn_copy.interactable = false;
        }

    }

}
