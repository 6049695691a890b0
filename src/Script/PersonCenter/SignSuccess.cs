/*
 * Popup shown after signing in, with a close button and a share button. Both buttons end in Close,
 * which hides the masked window with a push-out-to-top transition. OnViewShown casts any incoming
 * data to JsonData but reads nothing from it.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
public class SignSuccess : SelbenexView {
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public Button CloseBtn;
    
    /// <summary>
    /// 立即分享
    /// </summary>
    public Button ShareNowBtn;
    private SelbenexHttpRequest _request;

    // Use this for initialization
    void Start () {
        CloseBtn.onClick.AddListener(Close);
        ShareNowBtn.onClick.AddListener(ShareNow);
    }
    public override void OnViewShown(object data, object result)
    {


        if (data!=null)
        {
            // The cast throws if data is not a JsonData.
            JsonData datajson = (JsonData)data;
        }
        
        
    }
    private void OnDestroy()
    {
        CloseBtn = null;
        ShareNowBtn = null;
    }
    void ShareNow()
    {
        Close();
    }

    void Close()
    {
        ViewManager.inst.HideMaskWindow(gameObject, null, Transition.PushOutToTop, SelbenexTweenCurves.TweenMethod.easeInBack);
    }
}
