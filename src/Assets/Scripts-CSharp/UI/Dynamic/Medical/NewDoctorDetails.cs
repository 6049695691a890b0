/*
 * Shows a doctor's profile from the JsonData passed to OnViewShown, then fetches details for
 * logged-in users to fill counts, an image gallery and hot consultations. mData is set on show and
 * read by every button handler and request, so those handlers need a prior non-null show. The
 * bottom button posts an add-doctor request when the entry's type is SearchHosipital; otherwise it
 * opens the purchase window. After the detail reply, the scroll content height is computed from
 * the two sections' LayoutElement minimum heights plus a fixed 328.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class NewDoctorDetails : SelbenexView, ISelbenexHttpReciever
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
    /// <summary>
    /// Read from DoctorElegantPanel in Awake; its minHeight feeds the content height computed in
    /// OnRequestSuccess.
    /// </summary>
    private LayoutElement DoctorElement;


    private JsonData mData;
    private SelbenexImageDownloader mHeaderDownloader;

    private SelbenexHttpRequest request;

    private void Awake()
    {
        mBottomBut.onClick.AddListener(OnClickBottomBut);
        mLookAllBut.onClick.AddListener(OnClickAllConcultation);
        mConsultationToggle.onValueChanged.AddListener(OnClickConsultationToggle);
        mHeaderDownloader = mHeaderImage.gameObject.AddComponent<SelbenexImageDownloader>();
        DoctorElement = DoctorElegantPanel.GetComponent<LayoutElement>();
        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);
    }

    public override void OnViewShown(object data, object result)
    {
        // Null data leaves whatever was shown before and sends no request.
        if (data == null)
            return;
        mData = (JsonData) data;
        mNameText.text = mData.optString("name");
        mHeaderDownloader.Download(mData.optString("imgurl"), 0);
        // When GetActivate() returns "1", both price labels use price_vip; otherwise they use
        // price.
        if (MireDex.userInfo.GetActivate() == "1")
        {
            mPriceText.text = mData.optString("price_vip");
            mBottomText.text = "图文咨询（" + mData.optString("price_vip") + "元/次）";
        }
        else
        {
            mPriceText.text = mData.optString("price");
            mBottomText.text = "图文咨询（" + mData.optString("price") + "元/次）";
        }
        mDescText.text = mData.optString("depart") + "   " + mData.optString("position");
        mHospitalText.text = mData.optString("hospital");
        // Must come after the price branches, because it overwrites the bottom label they set.
        if (mData.optString("type").Equals("SearchHosipital"))
        {
            mBottomText.text = "添加";
        }
        // Called after mData is assigned, because the request reads doctor_id from it.
        RequestDoctorDetail();
    }

    private void OnClickBottomBut()
    {
        if (mData.optString("type").Equals("SearchHosipital"))
        {
            RequestAddDoctor();
        }
        else
        {
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/MedicalThrough/BuyService"), mData,
                Transition.PushInFromBottom);
        }
    }

    /// <summary>
    /// Toggle changes are received but have no effect.
    /// </summary>
    private void OnClickConsultationToggle(bool isOn)
    {
    }

    private void OnClickAllConcultation()
    {
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/MedicalThrough/DoctorConsultationList"), mData, Transition.PushInFromBottom);
    }

    private void RequestDoctorDetail()
    {
        // When isLogin is 0, no request is sent, so the counts, gallery and consultations keep
        // their prefab content.
        if (MireDex.isLogin == 0)
            return;
        var jsonData = new JsonData();
        jsonData["userid"] = MireDex.userInfo.getUid();
        jsonData["token"] = MireDex.userInfo.getToken();
        jsonData["doctor_id"] = mData.optString("doctor_id");
        request.RequestUrlByPost("/webservice/getDoctorDetail", jsonData, "1");
    }
    private void RequestAddDoctor()
    {
        // When the user is not logged in, the click does nothing and shows no message.
        if (MireDex.isLogin == 0)
            return;
        var jsonData = new JsonData();
        jsonData["userid"] = MireDex.userInfo.getUid();
        jsonData["token"] = MireDex.userInfo.getToken();
        jsonData["doctor_id"] = mData.optString("doctor_id");
        request.RequestUrlByPost("/webservice/addMemberDoctor", jsonData, "1");
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if (url.Equals("/webservice/getDoctorDetail"))
        {
            SelbenexUtil.LogAqua("DoctorDetails  " + data.ToJson());
            mConsultationNumber.text = data.optString("con_cnt");
            mNiceRate.text = data.optString("praise_rate");

            var image_list = data["image_list"];
            if (image_list == null || image_list.Count == 0)
            {
                //没有图片的话干掉组件并把它的最小高度置为0
                DoctorElegantPanel.gameObject.SetActive(false);
                // Setting minHeight to 0 removes the gallery's share from the content height
                // computed below.
                DoctorElement.minHeight = 0;
            }
            else
            {
                DoctorElegantPanel.gameObject.SetActive(true);
                // One array holding the imgurl, width and height of every image is built first and
                // shared by all gallery cells. Each cell's own entry carries its position in
                // index.
                var imageArray = new JsonData();
                imageArray.SetJsonType(JsonType.Array);
                for (int i = 0; i < image_list.Count; i++)
                {
                    var jsonData = image_list[i];
                    JsonData json = new JsonData();
                    json["imgurl"] = jsonData.optString("image");
                    json["width"] = jsonData.optString("width");
                    json["height"] = jsonData.optString("height");
                    imageArray.Add(json);
                }
                for (int i = 0; i < image_list.Count; i++)
                {
                    var jsonData = image_list[i];
                    jsonData["index"] = i;
                    var go = SelbenexUtil.Instantiate("UIPrefabs/MedicalThrough/DoctorElegant");
                    var doctorElegant = go.GetComponent<DoctorElegant>();
                    doctorElegant.imageJson = jsonData;
                    doctorElegant.imageArray = imageArray;
                    SelbenexUtil.AttachToParent(mImageTransform, go);
                }
            }
            var consultation_list = data["consultation_list"];
            for (int i = 0; i < consultation_list.Count; i++)
            {
                var go = SelbenexUtil.Instantiate("UIPrefabs/MedicalThrough/HotConsultationCell");
                var hotConsultationCell = go.GetComponent<HotConsultationCell>();
                hotConsultationCell.mData = consultation_list[i];
                SelbenexUtil.AttachToParent(HotConsultation, go);
                // Each new cell moves to sibling position 1, just after the first child, so the
                // cells end up in reverse order: entries A, B, C appear as C, B, A.
                go.transform.SetSiblingIndex(1);
            }
            // Example: 3 consultations give 188 + 236*3 = 896; with no images, the content height
            // is 328 + 0 + 896 = 1224.
            HotConsultationElement.minHeight = 188 + 236*consultation_list.Count;
            mContentTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,
                328 + DoctorElement.minHeight + HotConsultationElement.minHeight);
            
        }
        else if (url.Equals("/webservice/addMemberDoctor"))
        {
            // Success only shows a toast; the view stays open.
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
