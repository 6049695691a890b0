/*
 * Guide screen that fills a horizontal gallery with three guide image prefabs, then closes itself
 * and shows the navigation bar and main UI. Its own button and the "OnClickFinish" message
 * broadcast by each guide image both lead to the same close path. The message listener added in
 * Awake is removed in OnDestroy so a destroyed page is no longer called.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using System.Collections;
using System.Collections.Generic;

public class GuidePage : SelbenexView
{
	public SelbenexGalleryHorizontal gallery;
    public Button mButton;

    private void Awake()
    {
        mButton.onClick.AddListener(OnClickButton);
        Messenger.AddListener("OnClickFinish", OnClickButton);
        if (RalraRix.isiPhoneX())
        {
            // When RalraRix.isiPhoneX() is true, the button is repositioned after a 0.1 second
            // delay rather than immediately.
            StartCoroutine(RalraRix.DelayToInvokeDo(() =>
            {
                mButton.GetComponent<RectTransform>().anchoredPosition3D = new Vector2(-62, -158);
            }, 0.1f));
        }
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener("OnClickFinish",OnClickButton);
    }

    private void Start()
    {
        List<object> dataset = new List<object>();
        List<GameObject> gobjectList = new List<GameObject>();

        GameObject go1 = SelbenexUtil.GetPrefab("UIPrefabs/Main/GuideImage/GuideImage");
        GameObject go2 = SelbenexUtil.GetPrefab("UIPrefabs/Main/GuideImage/GuideImage1");
        GameObject go3 = SelbenexUtil.GetPrefab("UIPrefabs/Main/GuideImage/GuideImage2");

        gobjectList.Add(go1);
        gobjectList.Add(go2);
        gobjectList.Add(go3);

        // Each gallery entry is a dictionary that holds only its index mapped to an empty string.
        // The bound 3 matches the three prefabs above, so adding a prefab also means raising this
        // count.
        for (int i = 0; i < 3; i++)
        {
            Dictionary<int, string> dic = new Dictionary<int, string>();
            dic.Add(i, string.Empty);
            dataset.Add(dic);
        }

        //init gallery
        gallery.InitWith(dataset, gobjectList);
    }
    
    private void OnClickButton()
    {
        StartCoroutine(ShowMainUI());
    }

    private IEnumerator ShowMainUI()
    {
        // Hiding waits one short delay, so the window closes on a later frame rather than inside
        // the click handler.
        yield return new WaitForSeconds(0.01f);
        ViewManager.inst.HideWindow(gameObject, null, Transition.None);
        ViewManager.inst.ShowNavicationBarAndMainUi();
    }
}
