/*
 * Child selection panel: it loads the user's children into a cached list. When a cell broadcasts
 * "bc_select_baby", it asks the server to make that child the default, then marks it locally and
 * closes. The panel can also be swiped horizontally: drags move it with short tweens, and
 * releasing it left of half its resting x closes it. The list rows are the JSON objects from the
 * response, so changing their fields changes what the cells show after NotifyViewUpdate.
 */
using DG.Tweening;
using Selbenex;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LDBabySelectActivity : SelbenexView, IDragHandler, IPointerDownHandler, IPointerUpHandler, ISelbenexHttpReciever
{
    public Button btn_Close;
    public SelbenexCachedListView mListView;

    /// <summary>
    /// Target position for the drag tweens. OnPointerUp changes only its x, reusing the y and z set
    /// by the last OnDrag, which are zero if no drag has happened.
    /// </summary>
    private Vector3 translateV3 = Vector3.zero;

    /// <summary>
    /// Resting x position captured in Start. Rightward drags are clamped to it, and release
    /// decisions compare against it and against half of it.
    /// </summary>
    private float startX;

    private GameObject itemPrefab;

    private List<object> textData;

    private SelbenexHttpRequest request;

    /// <summary>
    /// Child chosen by the last selection, matched against textData when the server confirms the
    /// new default.
    /// </summary>
    private JsonData DefaultBabyDate;

    private Tweener mytween;

    private void Start()
    {
        Messenger.AddListener<JsonData>("bc_select_baby", mSelectBabyEvent);
        mListView = GetComponentInChildren<SelbenexCachedListView>();
        itemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/Main/BabyCell");
        btn_Close.onClick.AddListener(mCloseEvent);
        startX = transform.position.x;
        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);
        InitData();
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener<JsonData>("bc_select_baby", mSelectBabyEvent);
    }




    private void mSelectBabyEvent(JsonData data)
    {
        JsonData js = new JsonData();
        js["userid"] = MireDex.userInfo.getUid();
        js["token"] = MireDex.userInfo.getToken();
        js["child_id"] = data.optString("id");
        request.RequestUrlByPost("/webservice/setDefaultChild", js, "1");
        // Stored per selection, so a reply marks whichever child was selected most recently.
        DefaultBabyDate = data;
    }

    private void InitData()
    {
        textData = new List<object>();
        JsonData js = new JsonData();
        js["userid"] = MireDex.userInfo.getUid();
        js["token"] = MireDex.userInfo.getToken();
        request.RequestUrlByPost("/webservice/getMyChildren", js, "1");
      
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if ("/webservice/setDefaultChild".Equals(url)) {
            HandlerJson2();
        }
        if ("/webservice/getMyChildren".Equals(url))
        {
            HandlerJson1(data["list"]);
        }
    }

    public void OnRequestStart(string url)
    {
    }

    public void OnRequestEnd(string url)
    {
    }

    //处理设置默认宝宝返回的结果
    private void HandlerJson2()
    {
        // LastIndexOf compares by reference, so it finds the row only if DefaultBabyDate is the
        // same JsonData object the list holds. If it is not found, index is -1 and every row gets
        // is_default 0.
        int index = textData.LastIndexOf(DefaultBabyDate);
        for (int i = 0; i < textData.Count; i++) {
            if (i == index)
            {
                ((JsonData)textData[i])["is_default"] = 1;
            }
            else {
                ((JsonData)textData[i])["is_default"] = 0;
            }
        }
        mListView.NotifyViewUpdate();
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToLeft);
    }
    //处理加载宝宝列表返回的结果
    private void HandlerJson1(JsonData data)
    {
        SelbenexUtil.Log("获取我的宝宝的数据是 ============================"+data.ToJson());
        // An empty list returns early, keeping the previous rows and never initialising the list
        // view.
        if (data.Count < 1) {
            return;
        }
        int is_default = 0;
        textData.Clear();
        for (int i = 0; i < data.Count; i++) {
            textData.Add(data[i]);
            if (data[i].optInt("is_default") == 1) {
                is_default = data[i].optInt("is_default");
            }
        }
        // When no child has is_default 1, the first child is flagged only locally and the server
        // is not told.
        if (is_default == 0)
        {
            JsonData js = (JsonData)textData[0];
            js["is_default"] = "1";
        }
        mListView.InitWith(textData, itemPrefab, false);
    }

    /// <summary>
    /// 拖动切换selectview
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        // Only mostly horizontal drags move the panel, and the pointer delta is scaled by 8. For
        // example, a delta of (10, 3) moves the target 80 units right, capped at startX.
        if (System.Math.Abs(eventData.delta.x) > System.Math.Abs(eventData.delta.y))
        {
            translateV3 = transform.position;
            translateV3.x += eventData.delta.x*8;
            if (eventData.delta.x < 0)
            {
                // A leftward drag is skipped when a single delta reaches -startX or beyond. For
                // example, with startX 540, a delta of -600 moves nothing.
                if (eventData.delta.x <= -startX)
                {
                    return;
                }
            }
            else if (eventData.delta.x > 0)
            {
                if (translateV3.x >= startX)
                {
                    translateV3.x = startX;
                }
            }
            mytween = transform.DOMove(translateV3, 0.1f, false);
            mytween.SetEase(Ease.InOutQuart);
        }
        
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // On release left of startX/2, the panel slides to -startX and hides; between that point
        // and startX it springs back. With startX 540, x 200 closes the panel and x 400 returns it
        // to 540.
        if (transform.position.x < startX / 2)
        {
            translateV3.x = -startX;
            mytween = transform.DOMove(translateV3, 0.3f, false);
            mytween.SetEase(Ease.InOutQuart);
            ViewManager.inst.HideWindow(gameObject, null, Transition.None);
        }
        else if (transform.position.x < startX)
        {
            translateV3.x = startX;
            mytween = transform.DOMove(translateV3, 0.1f, false);
            mytween.SetEase(Ease.InOutQuart);
        }
    }

    private void mCloseEvent()
    {
        // The close button hides with a leftward push transition instead of the swipe path.
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToLeft, null, false);

    }
}
