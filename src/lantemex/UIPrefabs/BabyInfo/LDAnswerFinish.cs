/*
 * Shows the quiz result when the view opens and closes it on OK. OnViewShown reads
 * rightTotleNumber and count from the passed JSON, praising a perfect score and otherwise stating
 * how many were right; null data leaves the texts as they were. The OK button hides this masked
 * window with a push-out-to-top transition.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Selbenex;

public class LDAnswerFinishActivity :SelbenexView
{
    public Button btn_ok;
    public Text tv_reword_number;
    public Text tv_1;


   void Start () {
        btn_ok.onClick.AddListener(mclickOkEvent);
    }
	

    public override void OnViewShown(object data, object result)
    {
        if (data != null)
        {
            JsonData jd = (JsonData)data;
            int rightTotleNumber = jd.optInt("rightTotleNumber");
            int count = jd.optInt("count");
            SelbenexUtil.Log(data+" ==data=================================="+ rightTotleNumber);
            // E.g. 5 of 5 right gives "5道题你全部答对了", while 3 of 5 gives "你一共答对了3道题".
            if (rightTotleNumber == count)
            {
                tv_reword_number.text = rightTotleNumber + "道题你全部答对了";
                tv_1.text = "哇！你好厉害哦";
            }
            else
            {
                tv_reword_number.text = "你一共答对了" + rightTotleNumber + "道题";
                tv_1.text = "请再接再厉吧！";
            }
        }
    }

    void mclickOkEvent ()
    {
        ViewManager.inst.HideMaskWindow(gameObject,null, Transition.PushOutToTop);
    }
}
