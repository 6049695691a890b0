/*
 * A home-screen gallery cell that opens one of five module windows when clicked and coordinates
 * with sibling cells through broadcast messages. OnUpdateView stores the cell's index and
 * animation clip name from JSON data. OnClicked opens the matching window, broadcasts its index so
 * the other cells hide their children, and plays the clip forward. On the close message, the
 * clicked cell plays its clip backward while the others show their children again.
 */
using Selbenex;
using LitJson;
using UnityEngine;

public class MainUiCell : SelbenexGalleryItem
{
    private string animationName;
    private Animation animation;
    /// <summary>
    /// Set to 1 after this cell opens a window and back to 0 when it rewinds; on close it decides
    /// between rewinding the clip and re-showing the children.
    /// </summary>
    private int type = 0;
    private Transform[] goList;
    int index = -1;
    // Use this for initialization
    void Start () {
        Messenger.AddListener<int>("BC_MAINUI_OTHER_DIAPLAY", mOtherDiaplay);
        this.animation = this.gameObject.GetComponent<Animation>();
        Messenger.AddListener("BC_CLOSE_MAINUI_OPEN_UI", mUiCliseEvent);
        // The array includes this object's own Transform first, which is why both loops skip
        // element 0 and toggle only descendants.
        goList = this.gameObject.GetComponentsInChildren<Transform>();
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener("BC_CLOSE_MAINUI_OPEN_UI", mUiCliseEvent);
        Messenger.RemoveListener<int>("BC_MAINUI_OTHER_DIAPLAY", mOtherDiaplay);
    }

    private void mUiCliseEvent()
    {
        if (type == 1)
        {
            // Speed -1 with time at the clip length plays the clip from its end back to its start,
            // undoing the forward play from OnClicked.
            this.animation[animationName].speed = -1;
            this.animation[animationName].time = this.animation[this.animationName].length;
            this.animation.Play(this.animationName);
            type = 0;
        }
        else
        {
            for (int i = 0; i < goList.Length; i++)
            {
                if (i != 0)
                {
                    goList[i].gameObject.SetActive(true);
                }
            }
        }
       
    }
    private void mOtherDiaplay(int index)
    {
        // The cell that sent the broadcast matches its own index, so it keeps its children
        // visible.
        if (this.index != index)
        {
            for (int i = 0; i < goList.Length; i++)
            {
                if (i != 0)
                {
                    goList[i].gameObject.SetActive(false);
                }
            }
        }
    }
    public override void OnClicked(object data)
    {
        JsonData json = (JsonData)data;
        int index = json.optInt("index");
        GameObject gameObject = null;
        // For example, index 0 with user status "2" only shows a toast. Indexes outside 0 to 4
        // return without opening, broadcasting or animating.
        if (index == 0)
        {
            //保险服务
            if ("2".Equals(RalraRix.GetUserStatus()))
            {
                ViewManager.inst.ShowToast("本服务进入孕期后才有用哦\n点击下方咨询详情！");
                return;
            }
            gameObject = SelbenexUtil.Instantiate("UIPrefabs/New/Insurance/InsuranceActivity");
        }
        else if (index == 1)
        {
            //防御
            gameObject = SelbenexUtil.Instantiate("UIPrefabs/New/Precention/PreventionActivity");
        }
        else if (index == 2)
        {
            gameObject = SelbenexUtil.Instantiate("UIPrefabs/New/Medical/MedicalActivity");
        }
        else if (index == 3)
        {
            gameObject = SelbenexUtil.Instantiate("UIPrefabs/New/Entertainment/EntertainmentActivity");
        }
        else if (index == 4)
        {
            gameObject = SelbenexUtil.Instantiate("UIPrefabs/New/ShoppingMall/ShoppingMallActivity");
        }
        else
        {
            return;
        }
        ViewManager.inst.ShowWindow(gameObject, null, Transition.PushInFromBottom, null, true);
        Messenger.Broadcast<int>("BC_MAINUI_OTHER_DIAPLAY", index);
        this.animation[animationName].speed = 1;
        this.animation.Play(this.animationName);
        type = 1;
        RalraRix.ChangeTitle(BackButStatus.Hide);
    }

    public override void OnUpdateView(object data)
    {
        if (data==null)
        {
            SelbenexUtil.LogError("data can not is null");
            return;
        }
        JsonData d = (JsonData) data;
        // This field is the one compared in mOtherDiaplay, while OnClicked reads its own local
        // index from the click data.
        index = d.optInt("index");
        animationName = d.optString("animationName", string.Empty);
        // index is already stored when an empty name is logged here.
        if (string.IsNullOrEmpty(animationName))
        {
            SelbenexUtil.LogError("Animation_name can not is null");
            return;
        }
    }
}
