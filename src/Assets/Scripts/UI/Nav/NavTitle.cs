/*
 * Drives the single top navigation button, whose look and click action follow the static
 * butStatus. Other code sets that state through the "ChangeBackButStatus" message, or starts the
 * frame animations through the two "Play...AnimationIn" messages. A click then opens the
 * NewMineCenter window, hides the top window of ViewManager's view stack, or returns to the main
 * UI, depending on the state. Closing from the cross or circle shape also plays the matching
 * frames backwards and ends in ButDot, so the next click opens NewMineCenter again.
 */
using DG.Tweening;
using Selbenex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class NavTitle : SelbenexView
{
    public Button mBackButton;
    public Text tv_hide;
    /// <summary>
    /// Frames for the circle animation, one shown every 1/30 s. The In animation walks them from
    /// index 0 upward, and the Out animation walks from index 10 down to 0.
    /// </summary>
    public Sprite[] butCircleArray;
    /// <summary>
    /// Frames for the cross-shape animation, walked in the same order as butCircleArray.
    /// </summary>
    public Sprite[] but1Array;
    public Sprite img_home;
    public Sprite img_dot;
    public Sprite img_XXX;
    public Sprite img_OOO;

    /// <summary>
    /// Static, so every NavTitle shares one state. It decides what OnClickBut does and is changed
    /// by clicks, by ChangeBackButStatus and by the end of each animation.
    /// </summary>
    public static ButShape butStatus = ButShape.ButDot;
    private Image mButImage;
    /// <summary>
    /// Read once from ViewManager in Awake. Its last element is the window that gets hidden on
    /// close.
    /// </summary>
    private List<SelbenexView> mViewStack;
    /// <summary>
    /// Keep every name and handler here paired with the RemoveListener calls in OnDestroy, so the
    /// messenger stops calling into this object once it is destroyed.
    /// </summary>
    void Awake()
    {
        mBackButton.onClick.AddListener(OnClickBut);
        mButImage = mBackButton.gameObject.GetComponent<Image>();
        mViewStack = ViewManager.inst.mViewStack;
        Messenger.AddListener<BackButStatus>("ChangeBackButStatus", ChangeBackButStatus);
        Messenger.AddListener("PlayCircleButAnimationIn", MessengerPlayCircleButAnimationIn);
        Messenger.AddListener("PlayButAnimationIn", MessengerPlayButAnimationIn);
    }
    void OnDestroy()
    {
        Messenger.RemoveListener<BackButStatus>("ChangeBackButStatus", ChangeBackButStatus);
        Messenger.RemoveListener("PlayCircleButAnimationIn", MessengerPlayCircleButAnimationIn);
        Messenger.RemoveListener("PlayButAnimationIn", MessengerPlayButAnimationIn);

    }
    
    
    /// <summary>
    /// 点击Back BUtton 的处理事件
    /// </summary>
    void OnClickBut()
    {
        // Example: after a ShowIsXXX message, a click hides the top window and plays the but1Array
        // frames in reverse. The click after that opens NewMineCenter, because the reverse
        // animation left the state at ButDot.
        switch (butStatus)
        {
            case ButShape.ButDot:
                ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/New/MineCenter/NewMineCenter"), null, Transition.PushInFromBottom);
                mBackButton.gameObject.SetActive(false);
                butStatus = ButShape.ButHide;
                tv_hide.gameObject.SetActive(false);
                break;
            case ButShape.ButXXX:
                // The window starts hiding in the same frame the reverse animation starts.
                // butStatus becomes ButDot only after the last frame, while the disabled button
                // ignores clicks.
                ViewManager.inst.HideWindow(mViewStack[mViewStack.Count - 1].gameObject, null, Transition.PushOutToBottom);
                StartCoroutine(PlayButAnimationOut());
                break;
            case ButShape.ButOOO:
                ViewManager.inst.HideWindow(mViewStack[mViewStack.Count - 1].gameObject, null, Transition.PushOutToBottom);
                StartCoroutine(PlayCircleButAnimationOut());
                break;
            case ButShape.ButHome:
                RalraRix.BackToMainUi();
                break;
            // No animation plays and butStatus stays ButXXXClickHide, so the button remains hidden
            // until a message shows it again.
            case ButShape.ButXXXClickHide:
                ViewManager.inst.HideWindow(mViewStack[mViewStack.Count - 1].gameObject, null, Transition.PushOutToBottom);
                mBackButton.gameObject.SetActive(false);
                break;
            default:
                // Reached for ButHide and any other state. The count check keeps the bottom view
                // of the stack from being hidden.
                if (mViewStack.Count > 1)
                {
                    ViewManager.inst.HideWindow(mViewStack[mViewStack.Count - 1].gameObject, null, Transition.PushOutToBottom);
                }
                break;
        }
    }
    /// <summary>
    /// BackButStatus回调事件
    /// </summary>
    void ChangeBackButStatus(BackButStatus status)
    {
        // Only the Hide and ShowIsDot cases touch tv_hide; the other cases leave it as it was.
        switch (status)
        {
            case BackButStatus.Hide:
                mBackButton.gameObject.SetActive(false);
                butStatus = ButShape.ButHide;
                tv_hide.gameObject.SetActive(false);
                break;
            case BackButStatus.ShowIsDot:
                mBackButton.gameObject.SetActive(true);
                mBackButton.GetComponent<Image>().sprite = img_dot;
                butStatus = ButShape.ButDot;
                tv_hide.gameObject.SetActive(true);
                break;
            case BackButStatus.ShowIsOOO:
                mBackButton.gameObject.SetActive(true);
                mBackButton.GetComponent<Image>().sprite = img_OOO;
                butStatus = ButShape.ButOOO;
                break;
            case BackButStatus.ShowIsXXX:
                mBackButton.gameObject.SetActive(true);
                mBackButton.GetComponent<Image>().sprite = img_XXX;
                butStatus = ButShape.ButXXX;
                break;
            case BackButStatus.ShowIsXXXClickHide:
                mBackButton.gameObject.SetActive(true);
                mBackButton.GetComponent<Image>().sprite = img_XXX;
                butStatus = ButShape.ButXXXClickHide;
                break;
            case BackButStatus.showIsHome:
                mBackButton.gameObject.SetActive(true);
                mBackButton.GetComponent<Image>().sprite = img_home;
                butStatus = ButShape.ButHome;
                break;
            default:
                break;
        }
    }

    void MessengerPlayCircleButAnimationIn()
    {
        StartCoroutine(PlayCircleButAnimationIn());
    }
    void MessengerPlayButAnimationIn()
    {
        StartCoroutine(PlayButAnimationIn());
    }
    IEnumerator PlayCircleButAnimationIn()
    {   //动画没有刷新图层所以禁止 但是多个
        // Disabling the Button component blocks clicks while frames play, so butStatus cannot be
        // acted on mid-animation; it is re-enabled after the last frame.
        mBackButton.enabled = false;
        int currentTexture = 0;
        while (currentTexture >= 0 && currentTexture < butCircleArray.Length)
        {

            mButImage.sprite = butCircleArray[currentTexture];
            currentTexture++;
            // At 1/30 s per frame, eleven frames take about 0.37 s.
            yield return new WaitForSeconds(1f / 30);
        }
        butStatus = ButShape.ButOOO;
        mBackButton.enabled = true;
    }
    IEnumerator PlayCircleButAnimationOut()
    {  //动画没有刷新图层所以禁止 但是多个
        mBackButton.enabled = false;
        // Counts down from index 10, so frames 10 through 0 are shown, eleven in all, before the
        // state returns to ButDot.
        int currentTexture = 10;
        while (currentTexture >= 0 && currentTexture < butCircleArray.Length)
        {

            mButImage.sprite = butCircleArray[currentTexture];
            currentTexture--;
            yield return new WaitForSeconds(1f / 30);
        }
        butStatus = ButShape.ButDot;
        mBackButton.enabled = true;
    }
    IEnumerator PlayButAnimationIn()
    {  //动画没有刷新图层所以禁止 但是多个
        mBackButton.enabled = false;
        int currentTexture = 0;
        while (currentTexture >= 0 && currentTexture < butCircleArray.Length)
        {

            mButImage.sprite = but1Array[currentTexture];
            currentTexture++;
            yield return new WaitForSeconds(1f / 30);
        }
        butStatus = ButShape.ButXXX;
        mBackButton.enabled = true;
    }

    IEnumerator PlayButAnimationOut()
    {  //动画没有刷新图层所以禁止 但是多个
        mBackButton.enabled = false;
        int currentTexture = 10;
        while (currentTexture >= 0 && currentTexture < butCircleArray.Length)
        {

            mButImage.sprite = but1Array[currentTexture];
            currentTexture--;
            yield return new WaitForSeconds(1f / 30);
        }
        butStatus = ButShape.ButDot;
        mBackButton.enabled = true;
    }

}

/// <summary>
/// 顶部三大页面常量
/// </summary>
public class NavTitleConstant
{
    /// <summary>
    /// Each close value is its open value plus 1000: 3 pairs with 1003, 2 with 1002, and 1 with
    /// 1001.
    /// </summary>
    public const int insurance_three_open_operation = 3;
    public const int insurance_three_close_operation = 1003;
    public const int nomal_open_three_ui = 2;
    public const int nomal_close_three_ui = 1002;
    public const int nomal_open_two_UI = 1;
    public const int nomal_close_two_UI = 1001;

}
