/*
 * Dialog that shows time_title and title from the JsonData passed when it opens; the OK button
 * hides the masked window with a push-out-to-top transition.
 */
using UnityEngine;
using Selbenex;
using UnityEngine.UI;
using LitJson;

public class DialogRecipes : SelbenexView
{
    public Text tv_time;
    public Text tv_content;
    public Button btn_ok;

    // Use this for initialization
    void Start()
    {

        btn_ok.onClick.AddListener(mClickOkEvent);
    }
    public override void OnViewShown(object data, object result)
    {
        // With null data the texts keep their prefab contents.
        if (data != null)
        {
            JsonData mData = (JsonData)data;
            tv_time.text = mData.optString("time_title");
            tv_content.text = mData.optString("title");
        }
    }

    private void mClickOkEvent()
    {
        ViewManager.inst.HideMaskWindow(gameObject, null, Transition.PushOutToTop, null, false, true);
    }
}
