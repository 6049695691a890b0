/*
 * Each of five buttons passes a fixed string to one handler, which runs the registered callback,
 * if any, and then closes the window. Back closes without calling it. Listeners are attached in
 * Start, and the callback can be set at any time before a press.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;

/// <summary>
/// 选择宝宝血型：回调A、B、AB、O，不知道时回调"Unkown"
/// </summary>
public class BloodType : SelbenexView
{
    public Button btn_a;
    public Button btn_b;
    public Button btn_ab;
    public Button btn_o;
    public Button btn_unknown;
    public Button btn_back;

    private Callback<string> mOnSelect;

    void Start()
    {
        btn_a.onClick.AddListener(() => mSelectEvent("A"));
        btn_b.onClick.AddListener(() => mSelectEvent("B"));
        btn_ab.onClick.AddListener(() => mSelectEvent("AB"));
        btn_o.onClick.AddListener(() => mSelectEvent("O"));
        // Receivers get this exact spelling, "Unkown".
        btn_unknown.onClick.AddListener(() => mSelectEvent("Unkown"));
        btn_back.onClick.AddListener(CloseMe);
    }

    public void SetBloodTypeCallback(Callback<string> onSelect)
    {
        mOnSelect = onSelect;
    }

    void mSelectEvent(string bloodType)
    {
        if (mOnSelect != null)
        {
            mOnSelect(bloodType);
        }
        CloseMe();
    }

    void CloseMe()
    {
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom, SelbenexTweenCurves.TweenMethod.Linear);
    }
}
