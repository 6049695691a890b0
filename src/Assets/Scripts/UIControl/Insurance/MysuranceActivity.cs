/*
 * Hosts a three-page horizontal gallery for the member's insurance. The first page is built from
 * the data passed when the view is shown, and the other two get small placeholder dictionaries.
 * Three tab buttons scroll the gallery to pages 0, 1 and 2. Scrolling slides a title background
 * and highlights the tab that matches the scroll position. Back and home buttons leave the view,
 * and of the HTTP callbacks only errors are handled.
 */
using System.Collections.Generic;
using Selbenex;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// 我的保险界面
/// </summary>
public class MysuranceActivity : SelbenexView,ISelbenexHttpReciever {

	private SelbenexHttpRequest _request;
	private JsonData mData = null;//保险信息数据
	public SelbenexGalleryHorizontal gallery;
	public Image titleBG;
	public Button InsurInfoBtn;
	public Button ClaimsBtn;
	public Button LipeiBtn;
	public Button btn_back;  //返回按键
	public Button btn_home;  //首页按键
	public Color Highlight;//标签选中颜色
	public Color Darklight;//标签未选中颜色

	void Start () {
		_request = gameObject.AddComponent<SelbenexHttpRequest>();
		_request.SetReciever(this);
		InsurInfoBtn.onClick.AddListener(ClickItem0);
		ClaimsBtn.onClick.AddListener(ClickItem1);
		LipeiBtn.onClick.AddListener(ClickItem2);
        btn_back.onClick.AddListener(mClickBackEvent);
        btn_home.onClick.AddListener(mClickHomeEvent);
	}

    public override void OnViewShown(object data, object result) {
        // The gallery is built only when data is passed; a show with null data leaves it as it is.
        if (data != null) {
        	mData = (JsonData) data;
			Init();
        }
    }

	private void Init() {
		GameObject Item0 = SelbenexUtil.GetPrefab("UIPrefabs/New/Insurance/ReceiveInsurance/NewMySuranceItem0");
			GameObject Item1 = SelbenexUtil.GetPrefab("UIPrefabs/New/Insurance/ReceiveInsurance/NewMySuranceItem1");
			GameObject Item2 = SelbenexUtil.GetPrefab("UIPrefabs/New/Insurance/ReceiveInsurance/NewMySuranceItem2");
			List<object> datas = new List<object>();
			List<GameObject> Items = new List<GameObject>();
			// Two parallel lists are built, so datas[i] and Items[i] describe the same page i.
			for (int i = 0; i < 3; i++) {
				Dictionary<int, string> Data = new Dictionary<int, string>();
				if (i == 0) {
					datas.Add(mData);
				} else {
					// Pages 1 and 2 each get a dictionary with their own index as key and an empty
					// string, so page 2 receives {2: ""}.
					Data.Add(i, string.Empty);
					datas.Add(Data);
				}
			
				if (i == 0){
					Items.Add(Item0);
				} else if(i == 1){
					Items.Add(Item1);
				} else if (i == 2) {
					Items.Add(Item2);
				}
			}
			gallery.InitAllViewWith(datas, Items);
			gallery.scrollRect.onValueChanged.AddListener(galleryScrolling);
	}

	private void ClickItem0() {
		// Each tab button scrolls to its own page index, 0 to 2.
		gallery.ScrollTo(0, 20);
	}

	private void ClickItem1() {
		gallery.ScrollTo(1, 20);
	}

	private void ClickItem2() {
		gallery.ScrollTo(2, 20);
	}    

    private void mClickHomeEvent() {
        RalraRix.BackToMainUi();
    }

    private void mClickBackEvent() {
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom);
    }

    #region 网络协议请求

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {

    }

    public void OnRequestStart(string url)
	{
	}

    public void OnRequestEnd(string url)
	{
	}

	#endregion

	/// <summary>
	/// 滑动滚动视图中的视图引起相关视图变化的相应处理程序
	/// </summary>
	/// <param name="v">视图的比例（百分比）</param>
	private void galleryScrolling(Vector2 v) {
		if (v.x >= 0 && v.x <= 1) {
			Vector3 pos = titleBG.transform.localPosition;
			// The normalized x range 0 to 1 maps to -225 to 225 local units, so v.x 0.5 centres
			// the background at 0.
			pos.x = 450f * v.x - 225f;
			titleBG.transform.localPosition = pos;
		}

		// The range splits into thirds: 0 to 0.34 highlights the first tab, between 0.34 and 0.66
		// the second, and 0.66 to 1 the third. Values outside 0 to 1 change neither the colours
		// nor the position.
		if (v.x >= 0 && v.x <= 0.34f) {
			InsurInfoBtn.GetComponent<Text>().color = Highlight;
			ClaimsBtn.GetComponent<Text>().color = Darklight;
			LipeiBtn.GetComponent<Text>().color = Darklight;
		} else if (v.x > 0.34f && v.x < 0.66f) {
			InsurInfoBtn.GetComponent<Text>().color = Darklight;
			ClaimsBtn.GetComponent<Text>().color = Highlight;
			LipeiBtn.GetComponent<Text>().color = Darklight;
		} else if (v.x >= 0.66f && v.x <= 1f) {
			InsurInfoBtn.GetComponent<Text>().color = Darklight;
			ClaimsBtn.GetComponent<Text>().color = Darklight;
			LipeiBtn.GetComponent<Text>().color = Highlight;
		}
	}

}
