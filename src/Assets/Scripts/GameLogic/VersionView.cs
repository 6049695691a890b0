/*
 * Shows an update prompt filled from the JsonData passed to OnViewShown, sizing the background to
 * the description and hiding the ignore option when the update is required. Either button then
 * closes the window through ViewManager: update first opens an App Store link, and ignore first
 * calls RalraRix.StorageCacheData with MireDex.mVersion as both arguments.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Selbenex;

public class VersionView : SelbenexView
{
    public Text mVersionName;
    public Text mVersionTime;
    public Text mVersionContent;
    public Button mIgnoreBut;
    public Button mUpdateBut;

    public RectTransform mBgImageRect;
    public Image mLineImage;

    // Use this for initialization
    void Start()
    {
        mIgnoreBut.onClick.AddListener(OnClickIgnoreBut);
        mUpdateBut.onClick.AddListener(OnClickUpdateBut);
    }

    public override void OnViewShown(object data, object result)
    {
        if (data != null)
        {
            JsonData updateData = (JsonData)data;
            mVersionName.text = updateData.optString("version_name");
            mVersionTime.text = updateData.optString("pub_date");
            //加上固定的size
            mVersionContent.text = updateData.optString("version_desc");
            // Background height is the description's preferred height plus 330, so a 200-high
            // description gives 530.
            mBgImageRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mVersionContent.preferredHeight + 330);
            // Only the exact string "1" marks the update as required; the update button then moves
            // to x 0 and keeps its y.
            if ("1".Equals(updateData.optString("is_require")))
            {
                mIgnoreBut.gameObject.SetActive(false);
                mLineImage.gameObject.SetActive(false);
                mUpdateBut.transform.localPosition = new Vector3(0, mUpdateBut.transform.localPosition.y);
            }
        }
    }

    void OnClickIgnoreBut()
    {
        RalraRix.StorageCacheData(MireDex.mVersion, MireDex.mVersion);
        ViewManager.inst.HideMaskWindow(gameObject);
    }

    void OnClickUpdateBut()
    {
        Application.OpenURL("itms-apps://itunes.apple.com/app/idYOUR_APP_ID?mt=8");
        ViewManager.inst.HideMaskWindow(gameObject);
    }
}
