/*
 * List item for a province, city or area entry that shows the entry's name and, when it is chosen,
 * broadcasts the entry under an event picked by its type.
 */
using UnityEngine;
using Selbenex;
using UnityEngine.UI;
using LitJson;
public class AddressCell : SelbenexCachedListViewItem
{
    public Button mChooseBut;
    public Text mProvinceText;

    private JsonData mData;
	// Use this for initialization
	void Awake ()
    {
        mChooseBut.onClick.AddListener(OnClickChooseBut);
	}

    public override void UpdateViewWithData(object data, int index)
    {
        // Data must be a JsonData; the cell keeps it for the click handler.
        mData = (JsonData)data;
        mProvinceText.text = mData.optString("name");
    }

    void OnClickChooseBut()
    {
        // Types other than province, city or area send nothing.
        if (mData.optString("type").Equals("province"))
        {
            Messenger.Broadcast("OnClickProvince",mData);
        }
        else if (mData.optString("type").Equals("city"))
        {
            Messenger.Broadcast("OnClickCity", mData);
        }
        else if(mData.optString("type").Equals("area"))
        {
            Messenger.Broadcast("OnClickArea", mData);
        }
        
    }



}
