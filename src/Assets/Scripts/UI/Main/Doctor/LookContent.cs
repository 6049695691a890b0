/*
 * Shows a description text above an optional illustration chosen by the data's "week" and "day".
 * Start fills the text from "dec", then mCellHeight sizes the image, the text and the container.
 * The image height is the fixed width of 546 scaled by the chosen sprite's proportions. The text
 * takes its preferred height, and the container gets text + 210 + image. Scrolling is switched off
 * when that total is below 1334. The back button hides this window with a half fade.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Selbenex;

public class LookContent : SelbenexView
{

    public Text mDecText;
    public Image mImage;
    public ScrollRect mScrollRect;
    public Button mBackBut;
    public Sprite m1_2, m10_7, m14_7, m19_7, m22_7, m31_7, m33_7, m38_7;

    public RectTransform mImageRect;
    public RectTransform mCellImageRect;
    private RectTransform mDecTextRect;
    public JsonData mData;
    private float FitHeight;
    private float mImageH;
    private float mImageW = 546;

    private void Awake()
    {
        mDecTextRect = mDecText.rectTransform;
        mBackBut.onClick.AddListener(OnClickBack);
    }

    void Start()
    {
        if (mData == null)
        {
            // Without data, nothing is sized and the prefab's layout stays as it is.
            return;
        }
        mDecText.text = mData.optString("dec");
        mCellHeight();
    }

    private void mCellHeight()
    {
        // "week" is read as an int and "day" compared as a string. Only eight combinations pick a
        // sprite; for example, week 1 with day "0" gives 256 × 546 / 179 ≈ 780.9.
        if (mData.optInt("week") == 1 && mData.optString("day").Equals("0"))
        {
            mImage.sprite = m1_2;
            mImageH = 256f * mImageW / 179f;
        }
        else if (mData.optInt("week") == 10 && mData.optString("day").Equals("6"))
        {
            mImage.sprite = m10_7;
            mImageH = 256f * mImageW / 221f;
        }
        else if (mData.optInt("week") == 14 && mData.optString("day").Equals("6"))
        {
            mImage.sprite = m14_7;
            mImageH = 182f * mImageW / 256f;
        }
        else if (mData.optInt("week") == 19 && mData.optString("day").Equals("6"))
        {
            mImage.sprite = m19_7;
            mImageH = 175f * mImageW / 256f;
        }
        else if (mData.optInt("week") == 22 && mData.optString("day").Equals("6"))
        {
            mImage.sprite = m22_7;
            mImageH = 256f * mImageW / 190f;
        }
        else if (mData.optInt("week") == 31 && mData.optString("day").Equals("6"))
        {
            mImage.sprite = m31_7;
            mImageH = 163 * mImageW / 256f;
        }
        else if (mData.optInt("week") == 33 && mData.optString("day").Equals("6"))
        {
            mImage.sprite = m33_7;
            mImageH = 156f * mImageW / 256f;
        }
        else if (mData.optInt("week") == 38 && mData.optString("day").Equals("6"))
        {
            mImage.sprite = m38_7;
            mImageH = 256f * mImageW / 256f;
        }
        else
        {
            // Any other combination keeps whatever sprite the image already has but collapses it
            // to zero height.
            mImageH = 0f;
        }
        mImageRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mImageH);
        // preferredHeight reflects the text assigned in Start, so this sizing has to run after
        // mDecText.text is set.
        FitHeight = mDecText.preferredHeight;
        mDecTextRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, FitHeight);
        mCellImageRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, FitHeight + 210 + mImageH);
        // For example, a text height of 300 plus 210 plus an image of 780.9 gives 1290.9, which is
        // below 1334, so scrolling is disabled. Nothing here turns it back on.
        if (FitHeight + 210 + mImageH < 1334)
        {
            mScrollRect.enabled = false;
        }
    }
    private void OnClickBack()
    {
        ViewManager.inst.HideWindow(this.gameObject, null, Transition.FadeHalfOut, null, false, true);
    }

}
