/*
 * Sets up a scrolling list in which each group of eight rows is one week-prefab row followed by
 * seven day-prefab rows. Awake finds the list view and data among the children and builds the
 * prefab list. Start, which runs after that, hands both to the list view. The back button hides
 * the window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Selbenex;

public class TheDailyTask : SelbenexView
{
    public Button mBackBut;

    GameObject weekGameObject;
    GameObject dayGameObject;

    TheDailyTaskData theDailyTaskData;

    SelbenexCachedTableView mListView;

    List<GameObject> prefabList=new List<GameObject>();

    void Awake()
    {
        mBackBut.onClick.AddListener(OnClickBack);
        mListView = GetComponentInChildren<SelbenexCachedTableView>();
        theDailyTaskData = GetComponentInChildren<TheDailyTaskData>();
        weekGameObject = SelbenexUtil.GetPrefab("UIPrefabs/Healthy/WeekGameObject");
        dayGameObject = SelbenexUtil.GetPrefab("UIPrefabs/Healthy/DayGameObject");
        // 40 groups of 8 make 320 entries; index 0, 8, 16 and so on get the week prefab.
        for (int i = 0; i < 40*8; i++)
        {
            if (i % 8 == 0)
            {
                prefabList.Add(weekGameObject);
            }
            else
            {
                prefabList.Add(dayGameObject);
            }
        }
    }

    void Start()
    {      
        mListView.InitTableViewWith(theDailyTaskData.TaskData, prefabList);
        // 3 * 8 = 24 is the first row of the fourth group, a week row.
        mListView.OnScrollToWithIndex(3 * 8);
    }

    void OnClickBack()
    {
        ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToBottom, null, true, true);
    }
}
