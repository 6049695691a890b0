/*
 * Header cell of the friend and doctor lists. The row data's string form becomes type. The search
 * button opens the search window with the mFriendData of the enclosing DoctorUserView when type is
 * "Doctor", and of the enclosing LDMyFriendsActivity otherwise, so the cell must sit under the
 * matching view.
 */
using Selbenex;
using UnityEngine;
using UnityEngine.UI;

public class FriendTitleCell : SelbenexCachedListViewItem
{
    public Button btn_search;
    string type;

    void Start()
    {
        btn_search.onClick.AddListener(mClickToSearchEvent);
    }

    void mClickToSearchEvent()
    {
        if ("Doctor".Equals(type))
        {
            ViewManager.inst.ShowWindow(
                SelbenexUtil.Instantiate("UIPrefabs/FriendsAndMessege/FriendsSearchActivity"),
                ViewParent.GetComponentInParent<DoctorUserView>().mFriendData, Transition.PushInFromBottom);
        }
        else
        {
            ViewManager.inst.ShowWindow(
                SelbenexUtil.Instantiate("UIPrefabs/FriendsAndMessege/FriendsSearchActivity"),
                ViewParent.GetComponentInParent<LDMyFriendsActivity>().mFriendData, Transition.PushInFromBottom);
        }
    }

    public override void UpdateViewWithData(object data, int index)
    {
        if (data != null)
        {
            type = data.ToString();
        }
    }
}
