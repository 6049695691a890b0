using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
using System;

public class DoctorConsultationList : SelbenexView, ISelbenexHttpReciever
{
	public Button backHealthyBtn;
	public SelbenexCachedListView listView;

	private GameObject ItemPrefab;
	private SelbenexHttpRequest _request;
	private JsonData mData;

	int nextPageIndex = 1;

	void Awake()
	{
		this._request = this.gameObject.AddComponent<SelbenexHttpRequest>();
		this._request.SetReciever(this);

		backHealthyBtn.onClick.AddListener(this.backToHealthyPanel);

		ItemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/MedicalThrough/DoctorConsultationListCell");
	}

	void Start()
	{
		listView.AddHeader(SelbenexUtil.Instantiate("UIPrefabs/OnHeaderPullUpdate"), OnHeaderPullUpdate);

		listView.AddFooter(SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);
	}

	public override void OnViewShown(object data, object result)
	{
		if (data != null)
		{
			mData = (JsonData)data;
			OnHeaderPullUpdate();
		}
	}

	void RequestListData(int PageIndex)
	{
		JsonData requestData = new JsonData();
		requestData["userid"] = MireDex.userInfo.getUid();
		requestData["token"] = MireDex.userInfo.getToken();
		requestData["is_show"] = "1";
		requestData["doctor_id"] = mData.optString("doctor_id");
		requestData["now_page"] = PageIndex;
		requestData["page_size"] = 20;
		this._request.RequestUrlByPost("/webservice/getConsultationListByDoctorId", requestData, "1");
	}

	void OnHeaderPullUpdate()
	{
		nextPageIndex = 1;
		RequestListData(1);
	}

	void OnFooterPullUpdate()
	{
		nextPageIndex++;
		RequestListData(nextPageIndex);
	}

	void backToHealthyPanel()
	{
		ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToRight, SelbenexTweenCurves.TweenMethod.Linear, true, true);
	}

	public void OnRequestSuccess(string url, JsonData data)
	{

		if (url.Equals("/webservice/getConsultationListByDoctorId"))
		{
			SelbenexUtil.LogAqua("医生获取我的咨询列表"+ data.ToJson());
			JsonData list = data["list"];
			List<object> dataList = new List<object>();
			for (int i = 0; i < list.Count; i++)
			{
				JsonData item = list[i];
				dataList.Add(item);
			}

			if(nextPageIndex ==1)
			{
				Debug.Log("进入初始化Cell" );
				listView.InitWith(dataList, ItemPrefab);
			}
			else
			{
				Debug.Log("进入添加Cell" );
				listView.AddListDataAndUpdateView(dataList);
			}

			listView.NotifyHeaderLoaded();

			listView.NotifyFooterLoaded(dataList.Count>0);
		}
	}
	public void OnRequestError(string url, string status, string msg)
	{
		RalraRix.HandleError(status, msg);
		listView.NotifyHeaderLoaded();
		listView.NotifyFooterLoaded(false);
	}

	public void OnRequestStart(string url)
	{
		ViewManager.inst.ShowLoading();
	}
	public void OnRequestEnd(string url)
	{
		ViewManager.inst.HideLoading();
	}
}

public class DoctorConsultationListCell : SelbenexCachedListViewItem
{
	public Text timeText;
	public Text mContent;
	public Text nameText;
	public Button mBut;

	public Image[] imageArray;
	public Sprite star_yellow;
	public Sprite star_gray;
	public JsonData mData;
	void Awake()
	{
		mBut.onClick.AddListener(OnClickBut);

	}

	public override void UpdateViewWithData(object data, int index)
	{
		mData = data as JsonData;
		timeText.text = mData.optString("finish_time");
		mContent.text = "问题描述： "+mData.optString("content");
		changeImage(mData.optInt("evaluate_score"));
		nameText.text = mData.optString("member_name");
	}

	void OnClickBut()
	{
		SelbenexUtil.LogAqua("mData    "+mData.ToJson());
		JsonData data = new JsonData();
		data["TargetId"] = mData.optString("id"); 
		data["friendName"] = mData.optString("doctor_name"); 
		data["TargetImg"] = mData.optString("doctor_imgurl"); 
		data["send_img"] = mData.optString("member_imgurl");  
		data["send_userid"] = mData.optString("member_id");  
		data["evaluate_score"] = mData.optString("evaluate_score");  
		ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Messege/MessageActivity"), data, Transition.PushInFromBottom,null, true);
	}

	void changeImage(int index)
	{
		for(int i=0;i<5;i++)
		{
			Image img = imageArray[i];
			if(i<index)
			{
				img.sprite = star_yellow;	
			}
			else
			{
				img.sprite = star_gray;						
			}

		}
	}
}

public class DoctorDetails : SelbenexView,ISelbenexHttpReciever
{
	public RawImage mHeaderImage;
	public Text mNameText;
	public Text mDescText;
	public Text mHospitalText;
	public Text mConsultationNumber;
	public Text mNiceRate;
	public Text mPriceText;

	public Toggle mConsultationToggle;
	public Text mBottomText;
	public Button mLookAllBut;
	public Button mBottomBut;

	public Transform HotConsultation;
	public RectTransform mContentTransform;
	public RectTransform mImageTransform;
	public GameObject DoctorElegantPanel;

	public LayoutElement HotConsultationElement;

	private JsonData mData;
	private SelbenexImageDownloader mHeaderDownloader = null;
	private SelbenexHttpRequest request;
	private LayoutElement DoctorElement;

	void Awake()
	{
		mBottomBut.onClick.AddListener(OnClickBottomBut);
		mLookAllBut.onClick.AddListener(OnClickAllConcultation);
		mConsultationToggle.onValueChanged .AddListener(OnClickConsultationToggle);

		mHeaderDownloader = mHeaderImage.gameObject.AddComponent<SelbenexImageDownloader>();
		DoctorElement = DoctorElegantPanel.GetComponent<LayoutElement>();


		request = this.gameObject.AddComponent<SelbenexHttpRequest>();
		request.SetReciever(this);
	}


	public override void OnViewShown(object data, object result)
	{
		if (data == null)
		{
			return;
		}

		mData = (JsonData)data;
		mNameText.text = mData.optString("name");
		mHeaderDownloader.Download(mData.optString("imgurl"));
		if(MireDex.userInfo.GetActivate() == "1")
		{
			mPriceText.text = mData.optString("price_vip");
			mBottomText.text = "图文咨询（"+mData.optString("price_vip")+"元/次）";
		}
		else
		{
			mPriceText.text = mData.optString("price");
			mBottomText.text = "图文咨询（"+mData.optString("price")+"元/次）";
		}
		mDescText.text = mData.optString("depart")+"   "+mData.optString("position");
		mHospitalText.text = mData.optString("hospital");
		if(mData.optString("type").Equals("SearchHosipital"))
		{
			mBottomText.text = "添加";
		}
		RequestDoctorDetail();
	}
	void OnClickBottomBut()
	{   
		if(mData.optString("type").Equals("SearchHosipital"))
		{
			RequestAddDoctor();
		}
		else
		{
			ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/MedicalThrough/BuyService"), mData,Transition.PushInFromBottom, null, true);
		}
	}
	void OnClickConsultationToggle(bool isOn){

	}

	void OnClickAllConcultation(){
		ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/MedicalThrough/DoctorConsultationList"), mData,Transition.PushInFromBottom, null, true);
	}

	void RequestDoctorDetail()
	{
		if(MireDex.isLogin==0) return;
		JsonData requestData = new JsonData();
		requestData["userid"] = MireDex.userInfo.getUid();
		requestData["token"] = MireDex.userInfo.getToken();
		requestData["doctor_id"] = mData.optString("doctor_id");
		request.RequestUrlByPost("/webservice/getDoctorDetail", requestData, "1");
	}

	void RequestAddDoctor()
	{
		if(MireDex.isLogin==0) return;
		JsonData requestData = new JsonData();
		requestData["userid"] = MireDex.userInfo.getUid();
		requestData["token"] = MireDex.userInfo.getToken();
		requestData["doctor_id"] = mData.optString("doctor_id");
		request.RequestUrlByPost("/webservice/addMemberDoctor", requestData, "1");
	}

	public void OnRequestSuccess(string url, JsonData data)
	{
		if (url.Equals("/webservice/getDoctorDetail"))
		{
			SelbenexUtil.LogAqua("DoctorDetails  "+data.ToJson());
			mConsultationNumber.text = data.optString("con_cnt");
			mNiceRate.text = data.optString("praise_rate");

			JsonData imageList = data["image_list"];

			if(imageList ==null || imageList.Count ==0)
			{
				DoctorElegantPanel.gameObject.SetActive(false);
				DoctorElement.minHeight = 0;
			}
			else
			{
				DoctorElegantPanel.gameObject.SetActive(true);
				JsonData imageArray = new JsonData();
				imageArray.SetJsonType(JsonType.Array);
				for (int index = 0; index < imageList.Count; index++)
				{
					JsonData item = imageList[index];
					JsonData newData = new JsonData();
					newData["imgurl"] = item.optString("image");
					newData["width"] = item.optString("width");
					newData["height"] = item.optString("height");
					imageArray.Add(newData);
				}

				for (int i = 0; i < imageList.Count; i++)
				{
					JsonData item = imageList[i];
					item["index"] = i;
					GameObject dp = SelbenexUtil.Instantiate("UIPrefabs/MedicalThrough/DoctorElegant");
					DoctorElegant dse = dp.GetComponent<DoctorElegant>();
					dse.imageJson = item;
					dse.imageArray = imageArray;
					SelbenexUtil.AttachToParent(mImageTransform, dp);
				}
			}


			JsonData consultationLists = data["consultation_list"];
			for (int i = 0; i < consultationLists.Count; i++)
			{
				GameObject element = SelbenexUtil.Instantiate("UIPrefabs/MedicalThrough/HotConsultationCell");
				HotConsultationCell hce = element.GetComponent<HotConsultationCell>();
				hce.mData = consultationLists[i];
				SelbenexUtil.AttachToParent(HotConsultation, element);
				element.transform.SetSiblingIndex(1);
			}
			HotConsultationElement.minHeight = 188+236*consultationLists.Count;
			mContentTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 328+DoctorElement.minHeight+HotConsultationElement.minHeight);

		}
		else if(url.Equals("/webservice/addMemberDoctor"))
		{
			ViewManager.inst.ShowToast("添加医生成功~");
		}
	}
	public void OnRequestError(string url, string status, string msg)
	{
		RalraRix.HandleError(status, msg);
	}

	public void OnRequestStart(string url)
	{
		ViewManager.inst.ShowLoading();
	}
	public void OnRequestEnd(string url)
	{
		ViewManager.inst.HideLoading();
	}

}

public class DoctorElegant : MonoBehaviour {
	public RawImage image;
	public JsonData imageJson;
	public Button mBut;
	public JsonData imageArray;
	void Awake () {
		mBut.onClick.AddListener (OnClickBut);
	}
	
	void Start () {
		image.gameObject.AddComponent<SelbenexImageDownloader>().Download(imageJson.optString("image"));
	}

    void OnClickBut() {
		try{
			SelbenexNativeManager.inst.StartSelectBigImgFromMobile(imageArray.ToJson(),imageJson.optString("index"));
        }catch{


		}
    }


}

public class HasHosipitalCell : SelbenexCachedListViewItem
{
	public Text mHospitalName;
	public RawImage mHospitalImage;
	public Text mConsulationNumber;
	public Text mRate;
	public Button mMoreBut;
	private JsonData mData;
	void Awake()
	{
		mMoreBut.onClick.AddListener(OnClickMoreBut);
	}

	public override void UpdateViewWithData(object data, int index)
	{
		mData = (JsonData)data;
		if(mData !=null)
		{
			mHospitalName.text = mData.optString("name");
			mConsulationNumber.text = mData.optString("con_cnt")+"<size=20> 次</size>";
			mRate.text = mData.optString("praise_rate")+"<size=20> %</size>";
		}
		

	}

	void OnClickMoreBut()
	{
		ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/MedicalThrough/HosipitalDetail"), mData,Transition.PushInFromBottom, null, true);
	}
}
public class HealthAsk : SelbenexView
{

    public Button btn_li;
    public Button btn_jiang;
    public Button btn_tang;
   

    private void Start()
    {
        btn_li.onClick.AddListener(OnClickToHealthAskLi);
        btn_jiang.onClick.AddListener(OnClickToHealthAskJiang);
        btn_tang.onClick.AddListener(OnClickToHealthAskTang);
    }

    void OnClickToHealthAskLi()
    {
        OnClickToHealthAsk("医生甲");

    }

    void OnClickToHealthAskJiang()
    {
        OnClickToHealthAsk("医生乙");
    }

    void OnClickToHealthAskTang()
    {
        OnClickToHealthAsk("医生丙");
    }
    

    void OnClickToHealthAsk(string name)
    {
        if (RalraRix.JudgeLogin())
        {
            SelbenexUtil.Log("点击了保健咨询聊天");
            SelbenexNativeManager.inst.StartCustomerServiceChat("YOUR_CUSTOMER_SERVICE_ID", "保健咨询" , RalraRix.getUserNameByCustomerService());
        }
    }
}
public class HealthConsultation : SelbenexView
{
	private void ShowHelp()
	{
		ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/LDRemindView"), null,Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeInBack, false);
	}
}
public class HosipitalDetail : SelbenexView
{
    private SelbenexHttpRequest mRequest;
    private SelbenexCachedTableView mTableView;
    private GameObject mPayDoctorHeader;
    private GameObject mPayDoctorCell;
    private List<object> mDataList = new List<object>();
    private List<GameObject> mPerfabList = new List<GameObject>();

    private void Awake()
    {
        mTableView = this.GetComponentInChildren<SelbenexCachedTableView>();
        mPayDoctorHeader = SelbenexUtil.GetPrefab("UIPrefabs/MedicalThrough/PayDoctorHeader");
        mPayDoctorCell = SelbenexUtil.GetPrefab("UIPrefabs/MedicalThrough/PayDoctorCell");
    }

    public override void OnViewShown(object data, object result)
    {
        if (data == null)
        {
            return;
        }
        var json = (JsonData)data;
        mDataList.Add(json);
        mPerfabList.Add(mPayDoctorHeader);
        if (json["list"] != null)
        {
            var list = json["list"];
            for (int i = 0; i < list.Count; i++)
            {
                mDataList.Add(list[i]);
                mPerfabList.Add(mPayDoctorCell);
            }
        }
        mTableView.InitTableViewWith(mDataList, mPerfabList);
    }
}
public class HotConsultationCell:MonoBehaviour
{
	public Text timeText;
	public Text nameText;
	public Text mContent;
	public Button mBut;

	public Image[] imageArray;
	public Sprite star_yellow;
	public Sprite star_gray;

	public JsonData mData;

	void Awake()
	{
		mBut.onClick.AddListener(OnClickBut);
	}

	void Start()
	{
		timeText.text = mData.optString("finish_time");
		mContent.text = "问题描述： "+mData.optString("content");
		nameText.text = mData.optString("member_name");
		changeImage(mData.optInt("evaluate_score"));
	}

	void OnClickBut()
	{
		SelbenexUtil.LogAqua("mData    "+mData.ToJson());
		JsonData data = new JsonData();
		data["TargetId"] = mData.optString("id"); 
		data["friendName"] = mData.optString("doctor_name"); 
		data["TargetImg"] = mData.optString("doctor_imgurl"); 
		data["send_img"] = mData.optString("member_imgurl");  
		data["send_userid"] = mData.optString("member_id");  
		data["evaluate_score"] = mData.optString("evaluate_score");  
		ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Messege/MessageActivity"), data, Transition.PushInFromBottom,null, true);
	}

	void changeImage(int index)
	{
		for(int i=0;i<5;i++)
		{
			Image img = imageArray[i];
			if(i<index)
			{
				img.sprite = star_yellow;	
			}
			else
			{
				img.sprite = star_gray;						
			}

		}
	}

}
public class LDDoctorWorkstation : SelbenexView
{
    public Image mLeftImage;
    public Text mLeftUnReadNumber;
    public Image mRightImage;
    public Text mRightUnReadNumber;

    public Button closeHealthyBtn;
    public Button beiyunBtn;
    public Button huaiyunBtn;
    public Image titleBG;
    public SelbenexGalleryHorizontal gallery;
    public bool isBeiYun;
    private float mTitleY;


    private void Awake()
    {
        SelbenexNativeManager.inst.RegisterOperationCallback(SelbenexNativeManager.inst.mGetDoctorUnReadMsgNumberId, RequestDoctorUnReadNumberFromMobile);
    }


    private void OnDestroy()
    {
        SelbenexNativeManager.inst.UnregisterOperationCallback(SelbenexNativeManager.inst.mGetDoctorUnReadMsgNumberId, RequestDoctorUnReadNumberFromMobile);
    }
    
    void RequestDoctorUnReadNumberFromMobile(string result, string resultData)
    {
       Debug.Log("LDDoctorWorkstation-------->" + resultData);
       JsonData jsonData = JsonMapper.ToObject(resultData);
       RalraRix.ShowUnReadCount(mLeftUnReadNumber, mLeftImage, jsonData.optInt("freeUnRead"));
       RalraRix.ShowUnReadCount(mRightUnReadNumber, mRightImage, jsonData.optInt("RecordsUnRead"));
       
       JsonData List = jsonData["List"];
        for (int i = 0; i < List.Count; i++)
        {
            JsonData data = List[i];
            Messenger.Broadcast(data.optString("doctor_id"), data);
        }
        JsonData groupList = jsonData["groupList"];
        for (int i = 0; i < groupList.Count; i++)
        {
            JsonData data = groupList[i];
            Debug.LogError("发送通知 咨询列表显示未读数-------->  " + data.optString("doctor_id"));
            Messenger.Broadcast(data.optString("doctor_id"), data);
        }
     
        if ("2".Equals(result))
        {
            Messenger.Broadcast("ConsultingRecordsRequestData");
        }
    }
    void Start()
    {
        mTitleY = titleBG.transform.localPosition.y;
        closeHealthyBtn.onClick.AddListener(this.closeHealthyPanel);
        beiyunBtn.onClick.AddListener(this.clickBeiYun);
        huaiyunBtn.onClick.AddListener(this.clickHuaiYun);
        isBeiYun = true;

        GameObject dp = SelbenexUtil.GetPrefab("UIPrefabs/MedicalThrough/PayDoctor");
        GameObject cr = SelbenexUtil.GetPrefab("UIPrefabs/MedicalThrough/ConsultingRecords");
        List<object> list = new List<object>();
        List<GameObject> prefabList = new List<GameObject>();
        for (int i = 0; i < 2; i++)
        {

            Dictionary<int, string> json = new Dictionary<int, string>();
            json.Add(i, string.Empty);
            list.Add(json);
            if (i == 0)
            {
                prefabList.Add(dp);
            }
            else if (i == 1)
            {
                prefabList.Add(cr);
            }

        }

        gallery.InitWith(list, prefabList);
        gallery.scrollRect.onValueChanged.AddListener(galleryScrolling);
    }

    public override void OnViewShown(object data, object result)
    {
        Messenger.Broadcast("ConsultingRecordsRequestData");
        Messenger.Broadcast("PayDoctorRequestData");
    }

    void closeHealthyPanel()
    {
        ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToRight, SelbenexTweenCurves.TweenMethod.Linear, true, true);
    }

    void clickBeiYun()
    {
        if (!isBeiYun)
        {
            gallery.ScrollTo(0, 20);
            SelbenexTweener.BeginPosTween(titleBG.gameObject, new Vector3(184f, mTitleY, 0), new Vector3(-182f, mTitleY, 0), null, 0.1f);
        }

    }

    void clickHuaiYun()
    {
        if (isBeiYun)
        {
            gallery.ScrollTo(1, 20);
            SelbenexTweener.BeginPosTween(titleBG.gameObject, new Vector3(-182f, mTitleY, 0), new Vector3(184f, mTitleY, 0), null, 0.1f);
        }
        Messenger.Broadcast("ConsultingRecordsRequestData");
    }

    void galleryScrolling(Vector2 v)
    {
        if (v.x >= 0 && v.x <= 1)
        {
            Vector3 pos = titleBG.transform.localPosition;
            pos.x = 366 * v.x - 182;
            titleBG.transform.localPosition = pos;

        }
        if (v.x >= 0.5f)
        {
            huaiYunStatus();
        }
        if (v.x < 0.5f)
        {
            beiYunStatus();
        }
    }
    void beiYunStatus()
    {
        isBeiYun = true;
        beiyunBtn.GetComponentInChildren<Text>().color = new Color32(255, 255, 255, 255);
        huaiyunBtn.GetComponentInChildren<Text>().color = new Color32(178, 190, 196, 255);

    }
    void huaiYunStatus()
    {
        isBeiYun = false;
        huaiyunBtn.GetComponentInChildren<Text>().color = new Color32(255, 255, 255, 255);
        beiyunBtn.GetComponentInChildren<Text>().color = new Color32(178, 190, 196, 255);
    }


}
