/*
 * A date-wheel row that stores its JSON and index when bound and shows number followed by type. A
 * click asks its parent list, if that is a SelbenexCachedListView, to centre this row's index.
 */
using LitJson;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Selbenex
{
    /// <summary>
    /// 日期滚轮的子级（Selbenex/DateText）：显示 number + type，如 "2018年"；点击时把自己滚动到中间（选中）
    /// </summary>
    public class SelbenexDateText : SelbenexCachedListViewItem, IPointerClickHandler
    {
        public Text mText;

        /// <summary>
        /// Public so the picker can read the number of the centred row.
        /// </summary>
        public JsonData json;

        private int mIndex;

        public override void UpdateViewWithData(object data, int index)
        {
            json = (JsonData)data;
            mIndex = index;
            if (mText == null)
            {
                // The Text is looked up among the children only when the inspector left it empty.
                mText = GetComponentInChildren<Text>();
            }
            mText.text = json.optInt("number") + json.optString("type");
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            SelbenexCachedListView list = ViewParent as SelbenexCachedListView;
            if (list != null)
            {
                list.ScrollToIndex(mIndex);
            }
        }
    }
}
