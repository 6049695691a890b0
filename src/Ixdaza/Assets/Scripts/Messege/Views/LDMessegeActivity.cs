/*
 * When the view starts, it finds the LDSystemSendMSgActivity among its children and calls
 * OnViewShown on it with "1" through a zero-delay coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

public class LDMessegeActivity : SelbenexView
{


    public LDMessegeActivity()
    {

    }
    // Use this for initialization
    void Start()
    {
        StartCoroutine(RalraRix.DelayToInvokeDo(() => GetComponentInChildren<LDSystemSendMSgActivity>().OnViewShown("1", null), 0f));
    }


}
