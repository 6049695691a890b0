/*
 * Bottom sheet for choosing how to ask. Cancel and back both slide it out to the bottom. The two
 * choice buttons close it with no animation and open the ask window, passing "1" from the normal
 * button and "2" from the experts button.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ExpertsAnswerChoose : SelbenexView
{
    public Button cancle_but;
    public Button back_but;
    public Button normal_but;
    public Button experts_but;


    private void Awake()
	{
        cancle_but.onClick.AddListener(OnClickCancle);
        back_but.onClick.AddListener(OnClickCancle);
        normal_but.onClick.AddListener(OnClickNormal);
        experts_but.onClick.AddListener(OnClickExperts);
    }
    private void OnClickCancle()
    {
        ViewManager.inst.HideMaskWindow(this.gameObject, null, Transition.PushOutToBottom, null, true, true);
    }
    private void OnClickNormal()
    {
        // The sheet closes with Transition.None, so only the ask window animates in.
        ViewManager.inst.HideMaskWindow(this.gameObject, null, Transition.None, null, true, true);
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/New/ExpertsAnswer/ExpertsAnswerAsk"), "1", Transition.PushInFromBottom, null, true);
    }
    private void OnClickExperts()
    {
        ViewManager.inst.HideMaskWindow(this.gameObject, null, Transition.None, null, true, true);
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/New/ExpertsAnswer/ExpertsAnswerAsk"), "2", Transition.PushInFromBottom, null, true);
    }
}
