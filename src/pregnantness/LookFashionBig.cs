/*
 * Shows a post's long image full-screen as a stack of slices scaled to 750 wide, and closes on a
 * tap. OnViewShown reads the source size from the "data" object, builds the slices through
 * AddTailoringImage, then sets the content height the slices stretch to. Two-finger drags zoom the
 * content, roughly between 1x and 2.5x.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
/// <summary>
/// 点击帖子显示Panel
/// </summary>
public class LookFashionBig : SelbenexView ,IPointerClickHandler
{
	public RectTransform mContentRectform;
	public RectTransform mMyContentRect;
    //单个图片的宽高
    private float height;
    //文章最后那一段内容的长度
    private float lastContentHeight;
    //文章中间内容的长度
    private float mContentHeight;

    private Vector2 oldPosition;
    private Vector2 oldPosition1;
    private Vector2 oldPosition2;

    Vector2 rectVec;

    private float sizeValue;

	void Awake()
	{
		// Gives the child FashionMomScrollRect a reference to this view.
		FashionMomScrollRect mScrollRect = gameObject.GetComponentInChildren<FashionMomScrollRect>();
		mScrollRect.mBigImage = this;
		//iphoneX适配，底部多24并向上偏移24
		if (RalraRix.isiPhoneX()) {
			mMyContentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mMyContentRect.rect.size.y + 48);
			mMyContentRect.anchoredPosition3D = new Vector2(0, 24);
		}
	}

    public override void OnViewShown(object data, object result)
    {
        JsonData jsonDatas =(JsonData)data;
        JsonData data2 = jsonDatas["data"];
        // Display height when the image is scaled to 750 wide: a 1500×4000 source gives
        // 4000*750/1500 = 2000. A missing width or height is read as -1.
        height = data2.optFloat("height", -1) * 750 / data2.optFloat("width", -1);
        AddTailoringImage(data2);
        // This runs after the slices are added. Their stretch anchors make each slice's height
        // this value plus its negative sizeDelta.
        mContentRectform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }

   /// <summary>
   /// 添加图片
   /// </summary>
   /// <param name="mJsonData"></param>
    private void AddTailoringImage(JsonData mJsonData)
    {
        // These are source pixel sizes. This local height hides the field, so the display height
        // is read as this.height below.
        float height =mJsonData.optFloat("height", -1);
        float width = mJsonData.optFloat("width", -1);
        // The source is cut into 1500-pixel bands. A 4000-high source gives 3 bands, and the last
        // is 1000 high; an exact multiple keeps a full 1500 last band. That last band shows at
        // 750*1000/1500 = 500, while full bands show at 750.
        int times =Mathf.CeilToInt(height / 1500);
        float toolMax = height % 1500;
        if (toolMax == 0)
        {
            toolMax = 1500;
        }
		float standardTimes =width;
		lastContentHeight = 750 * toolMax / standardTimes;
		mContentHeight = (750 * 1500) / width;
        for (int i =0; i <times; i++)
        {
            GameObject imagePrefab= SelbenexUtil.Instantiate("UIPrefabs/Healthy/SocialEntertainment/FashionMomContentImage");
            FashionMomContentImage image = imagePrefab.GetComponent<FashionMomContentImage>();
            // Each band's URL is its 1-based number placed before fileurl.
            image.DownloaderImage((i + 1) + mJsonData.optString("fileurl"));
            RectTransform rectTransform = imagePrefab.GetComponent<RectTransform>();
            rectTransform.SetParent(mContentRectform);
            rectTransform.anchorMin = new Vector2(0, 0);
            rectTransform.anchorMax = new Vector2(1, 1);
            if (i == times - 1)
            {
                // With stretch anchors, -(total - slice) leaves the band exactly slice high.
                rectTransform.sizeDelta = new Vector2(0, -(this.height - lastContentHeight));
            }
            else
            {
                rectTransform.sizeDelta = new Vector2(0, -(this.height - mContentHeight));
            }
            // Each band moves down one band height less one unit per step, so neighbours overlap
            // by one unit.
            rectTransform.anchoredPosition3D = new Vector2(0, -mContentHeight * i + i );
            rectTransform.localScale = Vector3.one;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (Input.touchCount >= 2)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                Vector2 newPosition1 = Input.GetTouch(0).position;
                Vector2 newPosition2 = Input.GetTouch(1).position;
                IsEnlarge(oldPosition1, oldPosition2, newPosition1, newPosition2);

                oldPosition1 = newPosition1;
                oldPosition2 = newPosition2;
            }
        }
    }

    private void IsEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
    {
        //遍历前后两次点的距离
        float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
        float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
        rectVec = mContentRectform.localScale;
        sizeValue = 1;
        // A spacing change over 2 units scales by 3% per call. Growth stops once scale x exceeds
        // 2.5 and shrinking once it is below 1, so either bound can be passed by one step.
        if (leng2 - leng1 > 2)
        {
            sizeValue =1.03f;
            if (rectVec.x > 2.5f)
            {
                sizeValue = 1;
            }
        }
        else if (leng1 - leng2 > 2)
        {
            sizeValue = 0.97f;
            if (rectVec.x < 1)
            {
                sizeValue = 1;
            }
        }
		mContentRectform.localScale = new Vector3(rectVec.x * sizeValue, rectVec.y * sizeValue, 1);
    }


    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        // Only a tap that was not part of a drag closes the view.
        if (!eventData.dragging)
        {
            ViewManager.inst.HideWindow(gameObject, null, Transition.FadeOut);
        }
    }
}
