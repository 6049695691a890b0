/*
 * Builds a grid of 40 week buttons under group and keeps at most one of them marked as selected.
 * The chosen week is reported only when this component is disabled. Each BabyWeekItem passes its
 * own week number to OnClickBabyWeekItem. The confirm button hides parentObject, and once that
 * deactivation disables this component, OnDisable passes the selected week to the listener
 * registered with SetOnValueChangedListener.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Selbenex;
using UnityEngine.Events;

public class BabyChooseWeek : MonoBehaviour
{
    List<BabyWeekItem> mItemList = new List<BabyWeekItem>();
    BabyWeekItem mCurrentSelectedItem;

    public GameObject parentObject;

    public Button ensureBut;

    public RectTransform group;

    private UnityAction<int> OnValueChanged;

    public void SetOnValueChangedListener(UnityAction<int> cb)
    {
        OnValueChanged = cb;
    }

    // Use this for initialization
    void Awake()
    {
        ensureBut.onClick.AddListener(OnClickEnsureBut);

        // Items are created with week 0 to 39 in list order, so mItemList[week] is always the item
        // whose week equals week; OnClickBabyWeekItem relies on that.
        for (int i = 0; i < 40; i++)
        {
            GameObject obj = SelbenexUtil.Instantiate("UIPrefabs/New/NumberBaby/WeekBut");
            Transform parent = obj.transform;
            parent.SetParent(group);
            BabyWeekItem item = parent.GetComponent<BabyWeekItem>();
            item.week = i;
            item.content = i.ToString();
            mItemList.Add(item);
            item.SetOnValueChangedListener(OnClickBabyWeekItem);
        }
    }

    /// <summary>
    /// 点击了某一个孕周按钮
    /// </summary>
    /// <param name="week">Week.</param>
    public void OnClickBabyWeekItem(int week)
    {
        // Weeks outside 0 to 39 are ignored and leave the current selection as it was.
        if (week < 0 || week > 39)
        {
            return;
        }
        BabyWeekItem newItem = mItemList[week];

        // The previous marker is cleared first; clicking the same item again clears it and then
        // sets it back, so it stays selected.
        if (mCurrentSelectedItem)
        {
            mCurrentSelectedItem.isSelected = false;
        }
        mCurrentSelectedItem = newItem;
        if (!newItem.isSelected)
        {
            newItem.isSelected = true;
        }
           
    }

    /// <summary>
    /// 确定按钮
    /// </summary>
    private void OnClickEnsureBut()
    {
        parentObject.SetActive(false);

    }

    void OnDisable()
    {
        // Nothing is reported if no week was ever clicked or no listener was set.
        if (OnValueChanged != null && mCurrentSelectedItem)
        {
            OnValueChanged(mCurrentSelectedItem.week);
        }
    }
}
