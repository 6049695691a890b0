/*
 * Wires the buttons of the logged-in personal area to their screens. Most handlers first pass
 * JudgeLogin(true), then instantiate a prefab and push it in from the bottom. The status button
 * skips the login check and opens as a canvas window. The promotion button shares a link built
 * from the user's uid instead of opening a screen. Visibility is decided up front: the welfare
 * button hides when MireDex.needHide is set, and the promotion button is shown only for three
 * registration types.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LitJson;
using Selbenex;

public class LoginSuccessContent : MonoBehaviour{

    public Button btn_friend;               // 我的好友
    public Button btn_setting;              // 设置
    public Button btn_set_userstatus;       // 设置用户状态
    public Button btn_more;                 // 个人资料

    public Button btn_sign;                 // 签到
    public Button btn_collection;           //  我的收藏
	
	
	public Button btn_extension;			// 推广赚钱
	public Button btn_memberWelfare;        // 会员福利
    public Button btn_CardPackage;          // 卡包


    void Awake()
    {
        btn_more.onClick.AddListener(mClickMoreEvent);
        btn_friend.onClick.AddListener(mClickFriendEvent);
        btn_set_userstatus.onClick.AddListener(mClickUserStatusSettingEvent);
        btn_sign.onClick.AddListener(ClickSigninEvent);
        btn_setting.onClick.AddListener(OnClickAbout);
        btn_collection.onClick.AddListener(OnClickCollection);
        btn_extension.onClick.AddListener(OnClickExtension);
	    btn_memberWelfare.onClick.AddListener(OnClickMemberWelfare);
	    btn_CardPackage.onClick.AddListener(OnClickCardPackage);
	    // Checked once in Awake, so a later change to needHide neither hides nor reshows the
	    // button.
	    if (MireDex.needHide)
	    {
		    btn_memberWelfare.gameObject.SetActive(false);
	    }
	   
		


    }

    void Start()
    {
		// getReg_type is called up to three times; any value other than "21", "22" or "23",
		// including null, hides the promotion button.
		if (MireDex.userInfo.getReg_type() == "21" || MireDex.userInfo.getReg_type() == "22" || MireDex.userInfo.getReg_type() == "23") {
			btn_extension.gameObject.SetActive (true);
		} else {
			btn_extension.gameObject.SetActive (false);
		}
	}


    /// <summary>
    /// 前往亲友团
    /// </summary>
    void mClickFriendEvent ()
    {
	    if (RalraRix.JudgeLogin(true))
	    {
		    // 进入好友界面
		    GameObject NewMyFriend = SelbenexUtil.Instantiate("UIPrefabs/New/MineCenter/NewMyFriend");
		    ViewManager.inst.ShowWindow(NewMyFriend, "myFriend", Transition.PushInFromBottom);
	    }
    }

	void mClickMoreEvent ()
    {
	    if (RalraRix.JudgeLogin(true))
	    {
		    GameObject filloutinfoPrefab = 
			    SelbenexUtil.Instantiate("UIPrefabs/New/MineCenter/FilloutInfo");
		    ViewManager.inst.ShowWindow(filloutinfoPrefab,null, Transition.PushInFromBottom);
		}
	}

    void mClickUserStatusSettingEvent ()
    {
	    GameObject selectStatusPrefab =
		    SelbenexUtil.Instantiate("UIPrefabs/New/Common/SelectStatusActivity");
	    // Uses ShowCanvasWindow and has no login check, unlike the other buttons.
	    ViewManager.inst.ShowCanvasWindow(selectStatusPrefab, null, Transition.PushInFromBottom);

    }    

	private void ClickSigninEvent()
    {
	    if (RalraRix.JudgeLogin(true))
	    {
		    ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Signin/Sginin"));
	    }
    }



    /// <summary>
    /// 跳到设置界面
    /// </summary>
    private void OnClickAbout()
    {
	    if (RalraRix.JudgeLogin(true))
	    {
		    GameObject newSetting = SelbenexUtil.Instantiate("UIPrefabs/New/MineCenter/NewSetting");
            ViewManager.inst.ShowWindow(newSetting, null,Transition.PushInFromBottom);
		}
    }

    /// <summary>
    /// 跳到 收藏
    /// </summary>
    private void OnClickCollection() {
		
	    if (RalraRix.JudgeLogin(true))
	    {
		    GameObject newCollection = SelbenexUtil.Instantiate("UIPrefabs/New/MineCenter/NewCollection");
		    ViewManager.inst.ShowWindow(newCollection, null, Transition.PushInFromBottom);
		}
    }

	
	private void OnClickMemberWelfare ()
	{
		if (RalraRix.JudgeLogin(true))
		{
			GameObject memberWelfarePrefab = SelbenexUtil.Instantiate("UIPrefabs/New/MineCenter/MemberWelfare");
			// The trailing null and true are passed here and in OnClickCardPackage, but not for
			// the other screens.
			ViewManager.inst.ShowWindow(memberWelfarePrefab, null, Transition.PushInFromBottom, null, true);
		}


	}
	
	private void OnClickCardPackage ()
	{
		if (RalraRix.JudgeLogin(true))
		{
			GameObject memberWelfarePrefab = SelbenexUtil.Instantiate("UIPrefabs/New/MineCenter/CardPackage");
			ViewManager.inst.ShowWindow(memberWelfarePrefab, null, Transition.PushInFromBottom, null, true);
		}
	}
	
	
	/// <summary>
	/// 推广赚钱
	/// </summary>
	private void OnClickExtension() {
		
		// JudgeLogin gets false here, while every other guarded handler passes true.
		if (RalraRix.JudgeLogin(false))
		{
			// The share link is the fixed address with the user's uid appended as memberId.
			SelbenexNativeManager.inst.ShareFromMobile("http://api.example//webservice/goShare?memberId="+MireDex.userInfo.getUid());
		}
	}

	


}
