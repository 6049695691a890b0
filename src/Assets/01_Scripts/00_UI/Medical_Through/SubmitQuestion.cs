/*
 * Shows a success prompt whose wording is chosen in Start from type, so type must be set before
 * the first frame. Pressing OK hides the masked window and then runs the callback from
 * SetOnResultCallback, if one was set.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;

/// <summary>
/// 提交问题成功的提示框：type 0 刚提交成功（AskQusetions），type 1 咨询已提交、等待医生接单（咨询记录）
/// </summary>
public class SubmitQuestion : SelbenexView
{
    public Text mContentText;
    public Button btn_ok;

    [HideInInspector]
    public int type;

    private Callback mOnResult;

    void Start()
    {
        btn_ok.onClick.AddListener(mClickOkEvent);
        // Any value other than 1, including the default 0, shows the just-submitted text.
        if (type == 1)
        {
            mContentText.text = "您的问题已提交，正在等待医生接单，请耐心等待~";
        }
        else
        {
            mContentText.text = "提交成功！医生接单后会尽快为您解答~";
        }
    }

    public void SetOnResultCallback(Callback onResult)
    {
        mOnResult = onResult;
    }

    void mClickOkEvent()
    {
        ViewManager.inst.HideMaskWindow(gameObject, null, Transition.FadeOut, null, false, false);
        if (mOnResult != null)
        {
            mOnResult();
        }
    }
}
