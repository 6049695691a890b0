using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;

public class FamilyLayoutCell : SelbenexView
{
    public Button mMemberBut;
    public RawImage iv_img;
    public Text tv_name;
	public Image mImage;
	public Text mUnReadNumber;

    private string Member_ID;
    private string Family_ID;
    private JsonData mData;
    private bool isSelect;
    private SelbenexImageDownloader mHeaderDown;

    void Awake()
    {
        Messenger.AddListener<JsonData>("FamilyUnReadNumberFromMobile", mShowUnReadNumber);
        mMemberBut.onClick.AddListener(OnClickMemberBut);
        mHeaderDown = iv_img.gameObject.AddComponent<SelbenexImageDownloader>();
    }

    void OnDestroy()
    {
        if (Messenger.eventTable.ContainsKey("BC_CHANGE_HOME"))
        {
            Messenger.RemoveListener<JsonData>("BC_CHANGE_HOME", mChangeHome);
        }
        Messenger.RemoveListener<JsonData>("FamilyUnReadNumberFromMobile", mShowUnReadNumber);
    }

	void mShowUnReadNumber(JsonData mJsonData){
		for(int i = 0; i < mJsonData.Count; i++){
			JsonData mFamilyUnReadData = mJsonData[i];
			if(mData.optString("id").Equals(mFamilyUnReadData.optString("family_id"))){
				RalraRix.ShowUnReadCount(mUnReadNumber, mImage, mFamilyUnReadData.optInt("totle"));
			}
		}
	}

    public void setDataShow(JsonData data, bool isSelect)
    {
        this.mData = data;
        this.isSelect = isSelect;

        if (!string.IsNullOrEmpty(mData.optString("imgurl")))
        {
			mHeaderDown.Download(mData.optString("imgurl"), 0);
        }
        if (!string.IsNullOrEmpty(mData.optString("create_id")))
        {
        }
        if (!string.IsNullOrEmpty(mData.optString("create_nickname")))
        {
            tv_name.text = mData.optString("create_nickname") + "的家";
        }

        if (this.isSelect)
        {
            SelectHome();
        }
    }

    public void setDataShow(Texture2D texture)
    {
        if (texture == null)
        {
            return;
        }

        SelbenexImageCropper SelbenexImageCropper = iv_img.gameObject.AddComponent<SelbenexImageCropper>();
        SelbenexImageCropper.texture = texture;
    }

    private void OnClickMemberBut()
    {
        if (isSelect) { return; }

        if (mData == null || string.IsNullOrEmpty(mData.optString("id")))
        {
            ViewManager.inst.ShowToast("该家庭已失效");
            return;
        }

        Messenger.Broadcast<JsonData>("BC_CHANGE_HOME", mData);
        SelectHome();
    }

    void SelectHome()
    {
        isSelect = true;
		iv_img.color = new Color32(255, 255, 255, 255);
		tv_name.color = SelbenexConst.COLOR_SELECT_HOME_MANE;

        Messenger.AddListener<JsonData>("BC_CHANGE_HOME", mChangeHome);
    }

	void mChangeHome(JsonData id)
	{
		isSelect = false;
		iv_img.color = new Color32(255, 255, 255, 124);
		tv_name.color = SelbenexConst.COLOR_NO_SELECT_HOME_MANE;

		Messenger.RemoveListener<JsonData>("BC_CHANGE_HOME", mChangeHome);
	}
}
