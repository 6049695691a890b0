/*
 * Sets up an about screen with three buttons and shows the app version in the label when the
 * screen starts. Two buttons open in-app web views: the protocol button calls the native manager
 * directly, and the statement button builds a small JSON object and passes it through showDetail.
 * The copy button asks the native layer to copy a URL to the clipboard and gets an operation id
 * back. The result handler is registered under that id, shows a toast on success, and then
 * unregisters itself.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class LDAboutActivity : SelbenexView
{
    public Button btn_use_protocol;//用户协议
    public Button btn_statement;   //声明
    public Button mCopyBut;
    public Text tv_version;
    private string GetVersionFromMobile;

    /// <summary>
    /// Written by OnClickCopyBut and read back by mCopyResult, so the callback is unregistered
    /// under the same id it was registered with.
    /// </summary>
    private string ClipboardManagerId;

    private void Start()
    {
        btn_use_protocol.onClick.AddListener(mCLickProtocolEvent);
        btn_statement.onClick.AddListener(mClickStatementEvent);
        mCopyBut.onClick.AddListener(OnClickCopyBut);

        tv_version.text = "恩秀儿 " + Application.version;
    }

    private void mCLickProtocolEvent()
    {
        string mUrl = "http://service.example//webservice/aboutUsDetail?type=8";
        SelbenexNativeManager.inst.StartWebViewFromMobile(mUrl, "用户协议", "0");
    }

    private void mClickStatementEvent()
    {
        JsonData data = new JsonData();
        data["title"] = "声明";
        data["url"] = "http://service.example//webservice/aboutUsDetail?type=9";
        showDetail(data);
    }

    private void showDetail(JsonData mData)
    {
        SelbenexNativeManager.inst.StartWebViewFromMobile(mData.optString("url"), mData.optString("title"), "0");
    }

    private void OnClickCopyBut()
    {
        // The native call returns an id right away, and the outcome arrives later through
        // mCopyResult.
        ClipboardManagerId = SelbenexNativeManager.inst.ClipboardManager("1", "http://service.example/");
        SelbenexNativeManager.inst.RegisterOperationCallback(ClipboardManagerId, mCopyResult);
    }

    private void mCopyResult(string resultStatus, string result)
    {
        SelbenexUtil.Log("获取成功， ====   " + result);
        // Only status "0" is parsed, and the toast also needs the result JSON's type to be "1".
        // Any other combination shows nothing.
        if ("0".Equals(resultStatus))
        {
            JsonData json = JsonMapper.ToObject(result);
            string type = json.optString("type");
            if (!string.IsNullOrEmpty(type) && "1".Equals(type))
            {
                ViewManager.inst.ShowToast("复制成功");
            }
        }

        // This runs whatever the status is, so each registration is removed after its first
        // result.
        SelbenexNativeManager.inst.UnregisterOperationCallback(ClipboardManagerId, mCopyResult);
    }
}
