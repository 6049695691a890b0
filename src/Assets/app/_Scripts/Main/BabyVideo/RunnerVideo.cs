/*
 * Draggable entry button that opens a window chosen by type: 1 opens BabyPlanActivity and 2 opens
 * ReportMomActivity, both pushed in from the bottom and only when RalraRix.JudgeLogin(false)
 * returns true. Pointer down clears the drag flag, a drag sets it, and a click that follows a drag
 * is swallowed and clears the flag.
 */
using UnityEngine;
using Selbenex;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RunnerVideo : SelbenexView, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public Button btn_bg;
    private bool isMove;    //表示移动
    /// <summary>
    /// 1表示宝宝计划
    /// 2表示妈妈报告
    /// </summary>
    public int type;


    void Start()
    {
        btn_bg.onClick.AddListener(mCLickBgEvent);
    }
    private void mCLickBgEvent()
    {
        SelbenexUtil.Log("dianji l ====== "+type);
        // Example: press, drag, release; OnDrag has set isMove, so this click only resets the flag
        // and opens nothing.
        if (isMove)
        {
            isMove = false;
            return;
        }
        if (RalraRix.JudgeLogin(false))
        {
            // Any type other than 1 or 2 opens no window.
            if (type == 1)
            {
                ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/BabyVideo/BabyPlanActivity"), null, Transition.PushInFromBottom, null, true);
            }
            else if (type == 2)
            {
                ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/BabyVideo/ReportMomActivity"), null, Transition.PushInFromBottom, null, true);
            }
        }
    }
    



    public void OnDrag(PointerEventData eventData)
    {
        this.isMove = true;
        SelbenexUtil.Log("移动了=======");
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Cleared on every new press, so a drag that ended without a click cannot block the next
        // tap.
        isMove = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }
}
