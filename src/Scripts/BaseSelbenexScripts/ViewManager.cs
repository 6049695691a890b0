/*
 * Manages the app's UI on one Canvas: a stack of SelbenexView windows, plus dialogs, toasts,
 * loading overlays and fading masks that live outside that stack. Show methods push a view onto
 * mViewStack, parent it under ContentTransform or CanvasTransform, set its sibling index to its
 * stack position and start its show transition. Hide methods pop the view, play the resume
 * animation on the view now on top and start the hide transition. Replies come back through the
 * windowShown, windowHidden and windowOnlyHidden messages subscribed in Awake. The isLoading flag,
 * raised by dialogs and the single loading overlay, makes back-key handling in RemoveTopView do
 * nothing.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Selbenex;
using UnityEngine;
using UnityEngine.UI;

namespace Selbenex
{
    /// <summary>
    /// When this component is added with AddComponent, Unity also adds a Canvas if the GameObject
    /// has none, so the instance created by inst still finds one in Awake.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class ViewManager : SelbenexMonobehaviour
    {
        /// <summary>
        /// Backing field for inst; only the lazy getter assigns it.
        /// </summary>
        private static ViewManager mInst;

        [HideInInspector] public Canvas CanvasRoot;
        [HideInInspector] public CanvasScaler CanvasScaler;
        /// <summary>
        /// Parent for normal stacked windows; Awake sets it to the child named ContentX or Content,
        /// depending on the device check.
        /// </summary>
        [HideInInspector]
        public Transform
            ContentTransform; //The ContentTransform unuse in Mask Window， but use in Canvas Window

        /// <summary>
        /// The Canvas's own transform; parent for canvas windows, mask windows, dialogs, toasts and
        /// the single loading overlay.
        /// </summary>
        [HideInInspector] public Transform CanvasTransform;
        /// <summary>
        /// The first Image found under the chosen content root in Awake.
        /// </summary>
        [HideInInspector] public Image mNavImage; 
        /// <summary>
        /// True while a dialog, an input dialog or the single loading overlay is up; RemoveTopView
        /// returns early while it is set.
        /// </summary>
        [HideInInspector] public bool isLoading;

        /// <summary>
        /// Toasts now showing. ShowToast refuses a new toast while this list is non-empty.
        /// </summary>
        private List<UnityEngine.GameObject> mToastList = new List<GameObject>();
        /// <summary>
        /// Dialogs opened by ShowDialog and removed by HideDialog; input-field dialogs are not
        /// tracked here.
        /// </summary>
        private List<SelbenexDialog> mDialogList = new List<SelbenexDialog>();
        /// <summary>
        /// Window stack, bottom first; the last element is CurrentView. Each view's sibling index
        /// is set to its position in this list when it is shown.
        /// </summary>
        [HideInInspector] public List<SelbenexView> mViewStack = new List<SelbenexView>();

        /// <summary>
        /// Overlays passed to ShowLoading(GameObject) and removed again by HideLoading(GameObject).
        /// </summary>
        private List<UnityEngine.GameObject> mLoadingList = new List<GameObject>();
        
        /// <summary>
        /// One shared dim background for dialogs. It is created lazily and set back to null when a
        /// dialog is hidden.
        /// </summary>
        private GameObject mDialogMask;
        /// <summary>
        /// The overlay from ShowLoading(); non-null means it is already showing.
        /// </summary>
        private GameObject mLoading;

        private long mPressedTime; //上次按返回键的时间

        /// <summary>
        /// Lazy singleton: the first access adds a ViewManager to ApplicationManager.inst's
        /// GameObject, which runs Awake there; later accesses return that same component.
        /// </summary>
        public static ViewManager inst
        {
            get
            {
                if (mInst == null)
                {
                    mInst = ApplicationManager.inst.gameObject.AddComponent<ViewManager>();
                }

                return mInst;
            }
        }

        /// <summary>
        /// Back-key handling, ignored while isLoading. With two or more stacked views the top one
        /// is hidden, pushed out to the right. With one or none, the first press shows a toast and
        /// stores the time, and a second press within 2000 units of KJTimeManager time quits the
        /// app. Example: presses at 10000 and 11500 give a toast, then quit; presses at 10000 and
        /// 12500 give a toast both times.
        /// </summary>
        internal void RemoveTopView()
        {
            if (isLoading)
            {
                return;
            }
            if (this.mViewStack.Count > 1)
            {
                SelbenexView topView = (SelbenexView)mViewStack[mViewStack.Count - 1];
                HideWindow(topView.gameObject, null, Transition.PushOutToRight);
            }
            else
            {
                long currentTime = KJTimeManager.GetTimeFromDataTime(System.DateTime.Now);
                if ((currentTime - mPressedTime) > 2000)
                {
                    // If a toast is already up, ShowToast drops this text, but the press time is
                    // still stored below.
                    inst.ShowToast("再按一次退出程序");
                    mPressedTime = currentTime;
                }
                else
                {
                    Application.Quit();
                }
            }
        }

        /// <summary>
        /// Finds the Canvas parts, picks the content root for the device and subscribes to the
        /// window messages. The canvas must have a child named ContentX when RalraRix.isiPhoneX()
        /// returns true, or Content otherwise. The chosen child is activated and the other is
        /// destroyed, so only one content root stays in the hierarchy.
        /// </summary>
        private void Awake()
        {
            this.CanvasRoot = GetComponent<Canvas>();
            if (this.CanvasRoot == null)
            {
                Debug.LogError("ViewManager should add to a Canvas");
            }

            //将屏幕适配的机制提出来
            if (CanvasRoot != null)
            {
                CanvasTransform = CanvasRoot.transform;
                if (RalraRix.isiPhoneX())
                {
                    ContentTransform = CanvasRoot.transform.Find("ContentX").transform;
                    if (!ContentTransform.gameObject.activeSelf) ContentTransform.gameObject.SetActive(true);
                    if (CanvasRoot.transform.Find("Content") != null)
                    {
                        //没有使用必须删除了摆脱浪费性能
                        SelbenexUtil.Destroy(CanvasRoot.transform.Find("Content").gameObject);
                    }
                }
                else
                {
                    ContentTransform = CanvasRoot.transform.Find("Content").transform;
                    if (!ContentTransform.gameObject.activeSelf) ContentTransform.gameObject.SetActive(true);
                    if (CanvasRoot.transform.Find("ContentX") != null)
                    {
                        //没有使用必须删除了摆脱浪费性能
                        SelbenexUtil.Destroy(CanvasRoot.transform.Find("ContentX").gameObject);
                    }
                }

                //不区分Content还是ContentX，都添加上navImange
                mNavImage = ContentTransform.GetComponentInChildren<Image>();
            }

            // SetOrientationBySceneName writes referenceResolution on this scaler.
            CanvasScaler = GetComponent<CanvasScaler>();
            if (CanvasScaler == null)
            {
                Debug.LogError("ViewManager should add to a Canvas");
            }

            // These subscriptions are the only way this class reacts to the three window messages;
            // hidden views are recycled only through the handlers below.
            Messenger.AddListener<SelbenexView, object>("windowShown", OnWindowShown);
            Messenger.AddListener<SelbenexView, object>("windowHidden", OnWindowHidden);
            Messenger.AddListener<SelbenexView, object>("windowOnlyHidden", OnWindowOnlyHidden);
        }

        /// <summary>
        /// 显示底部图片和主页.
        /// </summary>
        public void ShowNavicationBarAndMainUi()
        {
            //显示底部图片
            SelbenexUtil.AttachToParent(ContentTransform, SelbenexUtil.Instantiate("UIPrefabs/New/Common/BackImage"));
            //显示主界面
            ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/New/MainUI/NewMain"));
        }

        /// <summary>
        /// Handler for windowHidden. It recycles the hidden view's GameObject and stops there for
        /// dialogs. Otherwise it reactivates the view now on top if needed and calls
        /// OnViewShown(null, result), so the hide result reaches the view beneath.
        /// </summary>
        private void OnWindowHidden(SelbenexView vc, object result)
        {
            SelbenexUtil.Recycle(vc.gameObject);
            if (vc is SelbenexDialog)
            {
                return;
            }

            if (CurrentView)
            {
                if (!CurrentView.isActiveAndEnabled)
                {
                    CurrentView.gameObject.SetActive(true);
                }

                CurrentView.OnViewShown(null, result);
            }
        }

        /// <summary>
        /// Handler for windowOnlyHidden. Unlike OnWindowHidden, it recycles the view and neither
        /// reactivates nor notifies the view beneath.
        /// </summary>
        private void OnWindowOnlyHidden(SelbenexView vc, object result)
        {
            SelbenexUtil.Recycle(vc.gameObject);
        }

        /// <summary>
        /// Handler for windowShown; passes the show data on to the view.
        /// </summary>
        private void OnWindowShown(SelbenexView vc, object data)
        {
            vc.OnViewShown(data);
        }

        /// <summary>
        /// 添加一个新窗口到舞台, 从最底部添加进入
        /// </summary>
        /// <param name="go"></param>
        public void ShowWindow(GameObject go, object data = null, Transition trans = Transition.PushInFromBottom,
            AnimationCurve curve = null, bool isCoveredAnimation = true)
        {
            // A GameObject without a SelbenexView is logged and recycled, and nothing is pushed.
            SelbenexView selbenexView = go.GetComponent<SelbenexView>();
            if (selbenexView == null)
            {
                Debug.LogError(go.name + " has not binded a ViewContainer component, so i destroyed it");
                SelbenexUtil.Recycle(go);
                return;
            }

            if (!go.activeSelf)
            {
                go.SetActive(true);
            }

            //播放当前界面被覆盖动画
            if (CurrentView && isCoveredAnimation)
            {
                // CurrentView is still the old top here because the push happens below; doing the
                // Add first would play the covered animation on the new view instead.
                CurrentView.OnCoveredAnimation();
            }

            //添加新窗口到窗口栈
            this.mViewStack.Add(selbenexView);

            // Normal windows go under ContentTransform. CalculateIndex runs after the Add, so it
            // returns Count-1, the new view's own stack position; for example, the third pushed
            // view gets sibling index 2.
            SelbenexUtil.AttachToParent(this.ContentTransform, selbenexView.gameObject);
            selbenexView.transform.SetSiblingIndex(CalculateIndex());

            //在Init函数之后做初始化操作
            selbenexView.OnTransition(trans, ViewOperation.Show, curve, data);
        }

        /// <summary>
        /// 添加一个新窗口到顶部舞台, 从最底部添加进入
        /// </summary>
        /// <param name="go"></param>
        public void ShowCanvasWindow(GameObject go, object data = null, Transition trans = Transition.PushInFromBottom,
            AnimationCurve curve = null, bool isCoveredAnimation = true)
        {
            // Same steps as ShowWindow, except the parent is CanvasTransform; ShowInitWindow uses
            // this for a scene's first window.
            SelbenexView selbenexView = go.GetComponent<SelbenexView>();
            if (selbenexView == null)
            {
                Debug.LogError(go.name + " has not binded a ViewContainer component, so i destroyed it");
                SelbenexUtil.Recycle(go);
                return;
            }

            if (!go.activeSelf)
            {
                go.SetActive(true);
            }

            //播放当前界面被覆盖动画
            if (CurrentView && isCoveredAnimation)
            {
                CurrentView.OnCoveredAnimation();
            }

            //添加新窗口到窗口栈
            this.mViewStack.Add(selbenexView);

            SelbenexUtil.AttachToParent(this.CanvasTransform, selbenexView.gameObject);
            selbenexView.transform.SetSiblingIndex(CalculateIndex());

            //在Init函数之后做初始化操作
            selbenexView.OnTransition(trans, ViewOperation.Show, curve, data);
        }

        /// <summary>
        /// 从当前舞台隐藏一个窗口
        /// </summary>
        /// <param name="go"></param>
        public void HideWindow(GameObject go, object result = null, Transition trans = Transition.PushOutToBottom,
            AnimationCurve curve = null, bool isResumeAnimation = true, bool OnViewShown = true)
        {
            // The view is removed from mViewStack before CurrentView is read, so the resume
            // animation plays on the view being uncovered. A GameObject without a SelbenexView is
            // left untouched, but UnloadUnusedAssets still runs.
            SelbenexView selbenexView = go.GetComponent<SelbenexView>();
            if (selbenexView != null)
            {
                this.mViewStack.Remove(selbenexView);
                //播放当前界面恢复动画
                if (CurrentView && isResumeAnimation)
                {
                    CurrentView.OnResumeAnimation();
                }

                // This flag picks ViewOperation.Hide or OnlyHide for the transition; the result is
                // passed on in both cases.
                if (OnViewShown)
                {
                    selbenexView.OnTransition(trans, ViewOperation.Hide, curve, null, result);
                }
                else
                {
                    selbenexView.OnTransition(trans, ViewOperation.OnlyHide, curve, null, result);
                }

                // Called as soon as OnTransition returns.
                selbenexView.OnViewHidden();
            }

            //强制刷新下内存
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Index of the top slot in mViewStack. Show methods call it after Add, so it equals the
        /// new view's position.
        /// </summary>
        private int CalculateIndex()
        {
            return this.mViewStack.Count - 1;
        }


        /// <summary>
        /// 顶部显示遮罩窗口
        /// </summary>
        /// <param name="go"></param>
        public void ShowMaskWindow(GameObject go, object data = null, Transition trans = Transition.PushInFromTop,
            AnimationCurve curve = null, bool isCoveredAnimation = true)
        {
            // The prefab must be a root holding exactly one child. The root, which carries the
            // Image that MaskOn fades, acts as a dim mask, and the child is the panel that
            // OnMaskTransiton animates. Any other child count only logs an error; the GameObject
            // is then neither shown nor recycled.
            if (go.transform.childCount == 1)
            {
                SelbenexView selbenexView = go.GetComponent<SelbenexView>();
                if (selbenexView == null)
                {
                    Debug.LogError(go.name + " has not binded a ViewContainer component, so i destroyed it");
                    SelbenexUtil.Recycle(go);
                    return;
                }

                if (!go.activeSelf)
                {
                    go.SetActive(true);
                }

                //播放当前界面被覆盖动画
                if (CurrentView && isCoveredAnimation)
                {
                    CurrentView.OnCoveredAnimation();
                }

                //添加新窗口到窗口栈
                this.mViewStack.Add(selbenexView);

                GameObject child = go.transform.GetChild(0).gameObject;

                // Mask windows are parented to CanvasTransform, not ContentTransform.
                SelbenexUtil.AttachToParent(CanvasTransform, selbenexView.gameObject);
                selbenexView.transform.SetSiblingIndex(CalculateIndex());

                // Fade length for the mask: 0.2 s for a null or Linear curve, 0.4 s for any other
                // curve.
                float buffer = 0.2f;
                //进入动画，如果有错误花屏，检查curve的值
                if (curve != null)
                {
                    if (curve != SelbenexTweenCurves.TweenMethod.Linear)
                    {
                        //非线性速度，需要转换成0.4s否则很不舒服，显得特别的快或者慢
                        buffer = 0.4f;
                    }
                }

                // The mask fade runs as a coroutine on this manager while the child runs its own
                // transition.
                StartCoroutine(MaskOn(go, buffer));
                //在Init函数之后做初始化操作
                selbenexView.OnMaskTransiton(child, trans, ViewOperation.Show, curve, data);
            }
            else
            {
                Debug.LogError("预制体必须有且只有一个子对象，才能够使用此函数" + (go.transform.childCount));
            }
        }

        /// <summary>
        /// 从当前顶部隐藏一个窗口
        /// </summary>
        /// <param name="go"></param>
        public void HideMaskWindow(GameObject go, object result = null, Transition trans = Transition.PushOutToTop,
            AnimationCurve defaultTweenMethod = null, bool isResumeAnimation = true, bool OnViewShown = true)
        {
            // Mirror of ShowMaskWindow: it pops the view, resumes the view beneath, fades the mask
            // out with MaskOff and animates the child out. The same one-child rule applies, and
            // other counts only log.
            if (go.transform.childCount == 1)
            {
                SelbenexView selbenexView = go.GetComponent<SelbenexView>();
                if (selbenexView != null)
                {
                    this.mViewStack.Remove(selbenexView);
                    //播放当前界面恢复动画
                    if (CurrentView && isResumeAnimation)
                    {
                        CurrentView.OnResumeAnimation();
                    }

                    GameObject child = go.transform.GetChild(0).gameObject;
                    float buffer = 0.2f;
                    //离开动画
                    if (defaultTweenMethod != null)
                    {
                        // Unlike the show path, a Popup transition keeps the 0.2 s fade even with
                        // a non-linear curve.
                        if (defaultTweenMethod != SelbenexTweenCurves.TweenMethod.Linear && trans != Transition.Popup)
                        {
                            //非线性速度，需要转换成0.4s否则很不舒服，显得特别的快或者慢
                            buffer = 0.4f;
                        }
                    }

                    StartCoroutine(MaskOff(go, buffer));


                    if (OnViewShown)
                    {
                        selbenexView.OnMaskTransiton(child, trans, ViewOperation.Hide, defaultTweenMethod, null, result);
                    }
                    else
                    {
                        selbenexView.OnMaskTransiton(child, trans, ViewOperation.OnlyHide, defaultTweenMethod, null, result);
                    }

                    // Called right after the hide transition is started, whichever operation was
                    // chosen.
                    selbenexView.OnViewHidden();
                }
            }
            else
            {
                Debug.LogError("预制体必须有且只有一个子对象，才能够使用此函数");
            }
        }

        /// <summary>
        /// Moves the root to local zero and fades its Image from transparent black toward dark, one
        /// step every 0.02 s. The step alpha is 0.78125 divided by the step count: a 0.2 s duration
        /// gives 10 steps of 0.078125, and 0.4 s gives 20 steps of 0.0390625.
        /// </summary>
        IEnumerator MaskOn(GameObject go, float duration)
        {
            go.transform.localPosition = Vector3.zero;
            float buffertime = 0.02f;
            Image Temp = go.GetComponent<Image>();
            Temp.color = new Color(0, 0, 0, 0);
            float buffer = 0.78125f;
            float delta = buffer / (duration / buffertime);
            Color deltacolor = new Color(0, 0, 0, delta);
            // The loop runs while the remaining time is non-negative, about duration/0.02 ticks.
            // The assignment after it fixes the exact end colour, whatever float rounding did to
            // the count.
            duration -= buffertime;
            while (duration >= 0)
            {
                duration -= buffertime;
                Temp.color = Temp.color + deltacolor;
                yield return new WaitForSeconds(buffertime);
            }

            Temp.color = new Color32(0, 0, 0, 200);
        }

        /// <summary>
        /// Reverse of MaskOn: it starts at Color32(0,0,0,200), subtracts the same step alpha each
        /// tick and ends fully transparent. Temp is checked each tick because the mask may be
        /// recycled or destroyed while the coroutine waits, and Unity's overloaded == makes a
        /// destroyed Image compare equal to null.
        /// </summary>
        IEnumerator MaskOff(GameObject go, float duration)
        {
            go.transform.localPosition = Vector3.zero;
            float buffertime = 0.02f;
            Image Temp = go.GetComponent<Image>();
            Temp.color = new Color32(0, 0, 0, 200);
            float buffer = 0.78125f;
            float delta = buffer / (duration / buffertime);
            Color deltacolor = new Color(0, 0, 0, delta);
            duration -= buffertime;
            while (duration >= 0)
            {
                duration -= buffertime;
                if (Temp != null)
                {
                    Temp.color = Temp.color - deltacolor;
                }

                yield return new WaitForSeconds(buffertime);
            }

            if (Temp != null)
            {
                Temp.color = new Color(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Shows a modal message box on CanvasTransform. The shared mask is created on first use,
        /// attached and faded from 0 to 0.3 alpha. The prefab without a No button is used when
        /// OnClickNo is null. isLoading is set, which blocks back-key handling until HideDialog.
        /// </summary>
        public void ShowDialog(string Content, Callback<object> OnClickYes = null, Callback<object> OnClickNo = null,
            object param = null, string OnClickYESText = "")
        {
            if (mDialogMask == null)
            {
                mDialogMask = SelbenexUtil.Instantiate("Selbenex/DialogMask");
            }

            isLoading = true;
            SelbenexUtil.AttachToParent(CanvasTransform, mDialogMask);
            SelbenexTweener.BeginAlphaTween(mDialogMask, 0, 0.3f);

            GameObject dialogGo = null;
            if (OnClickNo == null)
            {
                dialogGo = SelbenexUtil.Instantiate("Selbenex/DialogWithoutNo");
            }
            else
            {
                dialogGo = SelbenexUtil.Instantiate("Selbenex/Dialog");
            }

            SelbenexDialog selbenexDialog = dialogGo.GetComponent<SelbenexDialog>();
            if (!dialogGo.activeSelf)
            {
                dialogGo.SetActive(true);
            }

            selbenexDialog.OnClickYes = OnClickYes;
            selbenexDialog.OnClickNo = OnClickNo;
            selbenexDialog.SetYesButText(OnClickYESText);
            //数据传递
            selbenexDialog.data = param;

            selbenexDialog.Content.text = Content;

            SelbenexUtil.AttachToParent(CanvasTransform, selbenexDialog.gameObject);
            // The dialog is attached after the mask and then moved to last sibling, so it sits
            // above the mask.
            selbenexDialog.transform.SetAsLastSibling();
            selbenexDialog.OnTransition(Transition.Popup, ViewOperation.Show, SelbenexTweenCurves.TweenMethod.easeOutBack);

            mDialogList.Add(selbenexDialog);
        }

        /// <summary>
        /// mDialogMask is cleared before the fade starts, so a dialog opened during the 0.3 s
        /// fade-out builds its own mask instead of re-attaching this one, which the lambda detaches
        /// through its local copy. isLoading is cleared whatever mDialogList still holds.
        /// </summary>
        public void HideDialog(GameObject go, Transition trans = Transition.Popup, AnimationCurve curve = null)
        {
            if (mDialogMask)
            {
                GameObject mask = mDialogMask;
                mDialogMask = null;
                SelbenexTweener.BeginAlphaTween(mask, 0.3f, 0f, () => SelbenexUtil.DetachFromParent(mask));
            }

            isLoading = false;
            // go must carry a SelbenexDialog component.
            SelbenexDialog selbenexDialog = go.GetComponent<SelbenexDialog>();
            selbenexDialog.OnTransition(trans, ViewOperation.Hide, curve);
            selbenexDialog.OnViewHidden();
            mDialogList.Remove(selbenexDialog);
        }

        /// <summary>
        /// Detaches the shared mask at once, with no fade.
        /// </summary>
        private void RemoveDialog()
        {
            SelbenexUtil.DetachFromParent(mDialogMask);
            mDialogMask = null;
        }

        /// <summary>
        /// Same mask and isLoading handling as ShowDialog, but with the input-field prefab; the Yes
        /// label and placeholder text come from the arguments. The dialog is not added to
        /// mDialogList.
        /// </summary>
        public void ShowInputFieldDialog(string PlaceHolder, Callback<object> OnClickYes = null,
            string mButtonText = "保存")
        {
            if (mDialogMask == null)
            {
                mDialogMask = SelbenexUtil.Instantiate("Selbenex/DialogMask");
            }

            isLoading = true;
            SelbenexUtil.AttachToParent(CanvasTransform, mDialogMask);
            SelbenexTweener.BeginAlphaTween(mDialogMask, 0, 0.3f);

            GameObject dialogGo = SelbenexUtil.Instantiate("Selbenex/DialogSaveInputField");
            SelbenexInputFieldDialog selbenexDialog = dialogGo.GetComponent<SelbenexInputFieldDialog>();
            if (!dialogGo.activeSelf)
            {
                dialogGo.SetActive(true);
            }

            selbenexDialog.OnClickYes = OnClickYes;
            selbenexDialog.YesButtonText.text = mButtonText;
            selbenexDialog.mPlaceHolderText.text = PlaceHolder;
            SelbenexUtil.AttachToParent(CanvasTransform, selbenexDialog.gameObject);
            selbenexDialog.transform.SetAsLastSibling();
            selbenexDialog.OnTransition(Transition.Popup, ViewOperation.Show, SelbenexTweenCurves.TweenMethod.easeOutBack);
        }

        /// <summary>
        /// Same mask teardown and isLoading reset as HideDialog; go must carry a
        /// SelbenexInputFieldDialog.
        /// </summary>
        public void HideInputFieldDialog(GameObject go, Transition trans = Transition.Popup,
            AnimationCurve curve = null)
        {
            if (mDialogMask)
            {
                GameObject mask = mDialogMask;
                mDialogMask = null;
                SelbenexTweener.BeginAlphaTween(mask, 0.3f, 0f, () => SelbenexUtil.DetachFromParent(mask));
            }

            isLoading = false;
            SelbenexInputFieldDialog selbenexDialog = go.GetComponent<SelbenexInputFieldDialog>();
            selbenexDialog.OnTransition(trans, ViewOperation.Hide, curve);
            selbenexDialog.OnViewHidden();
        }

        /// <summary>
        /// Detaches the shared mask at once, after a null check.
        /// </summary>
        private void RemoveInputFieldDialog()
        {
            if (mDialogMask)
            {
                SelbenexUtil.DetachFromParent(mDialogMask);
                mDialogMask = null;
            }
        }
        
        /// <summary>
        /// Single overlay that blocks back-key handling; a second call while it is up does nothing.
        /// Its sibling index is mViewStack.Count, one past the top stack slot; for example, with 3
        /// views it takes index 3.
        /// </summary>
        public void ShowLoading()
        {
            if (mLoading)
            {
                return;
            }
            isLoading = true;
            mLoading = SelbenexUtil.Instantiate("UIPrefabs/New/loading/NewLoading");
            SelbenexUtil.AttachToParent(CanvasTransform, mLoading);
            mLoading.transform.SetSiblingIndex(mViewStack.Count);
        }

        /// <summary>
        /// With no overlay showing, this only clears isLoading and mLoading.
        /// </summary>
        public void HideLoading()
        {
            if (mLoading)
            {
                SelbenexUtil.DetachFromParent(mLoading);
            }

            isLoading = false;
            mLoading = null;
        }

        /// <summary>
        /// 显示Taost文字提示框
        /// </summary>
        /// <param name="text">文字内容</param>
        public void ShowToast(string text)
        {
            if (string.IsNullOrEmpty(text))
                return;
            // Only one toast at a time; later calls are dropped, not queued.
            if (mToastList.Count > 0)
                return;
            GameObject toast = SelbenexUtil.Instantiate("Selbenex/ToastDialog");
            toast.GetComponent<SelbenexToast>().setText(text);

            SelbenexUtil.AttachToParent(CanvasTransform, toast);
            toast.transform.SetAsLastSibling();
            mToastList.Add(toast);
        }

        /// <summary>
        /// When a toast goes away it must be taken out here; while it stays in the list, every
        /// later ShowToast is ignored.
        /// </summary>
        internal void RemoveToast(GameObject toast)
        {
            mToastList.Remove(toast);
        }

        /// <summary>
        /// 显示加载进度条，加载进度条肯定需要播放动画 所以脱离栈
        /// </summary>
        /// <param name="mAsyncOperation"></param>
        internal void ShowLoadingMask(AsyncOperation mAsyncOperation)
        {
            // This mask is tracked neither here nor in mViewStack; SelbenexLoadingView drives it
            // from the given AsyncOperation.
            GameObject loading = SelbenexUtil.Instantiate("Selbenex/LoadingMask");
            SelbenexLoadingView loadingMask = loading.GetComponent<SelbenexLoadingView>();
            loadingMask.StartLoadWithAsyncOperation(mAsyncOperation);
            SelbenexUtil.AttachToParent(this.ContentTransform, loading);
        }

        /// <summary>
        /// Takes the loaded scene's name, shows that scene's first window, then runs
        /// ExecuteExtraEvents.
        /// </summary>
        internal void SetUIBySceneName(string loadedSceneName, object data)
        {
            ShowInitWindow(loadedSceneName, data);
            ExecuteExtraEvents ();
        }

        /// <summary>
        /// A null from CreateInitWindowBySceneName is logged and nothing is shown. Otherwise the
        /// window is pushed under CanvasTransform with no transition.
        /// </summary>
        private void ShowInitWindow(string loadedSceneName, object data)
        {
            GameObject go = CreateInitWindowBySceneName(loadedSceneName);
            if (go == null)
            {
                Debug.LogError(loadedSceneName + " has no a init window");
                return;
            }

            ShowCanvasWindow(go, data, Transition.None);
        }

        /// <summary>
        /// Maps a scene name to its first-window prefab; only Start has one here. It is virtual so
        /// a subclass can add scenes; any other name returns null.
        /// </summary>
        public virtual GameObject CreateInitWindowBySceneName(string loadedSceneName)
        {
            switch (loadedSceneName)
            {
                case "Start" : return SelbenexUtil.Instantiate("UIPrefabs/Splash/Splash");
                default: return null;
            }
        }
        
        /// <summary>
        /// Hook run after the first window is shown; it has no body here.
        /// </summary>
        private void ExecuteExtraEvents ()
        {
        }

        /// <summary>
        /// 显示加载
        /// </summary>
        /// <param name="mLoading"></param>
        public void ShowLoading(GameObject mLoading)
        {
            // The parameter shadows the field, so this overload never touches mLoading or
            // isLoading. The overlay is attached under ContentTransform and moved to last sibling.
            mLoadingList.Add(mLoading);
            SelbenexUtil.AttachToParent(this.ContentTransform, mLoading);
            mLoading.transform.SetAsLastSibling();
        }

        /// <summary>
        /// 隐藏加载
        /// </summary>
        /// <param name="mLoading"></param>
        public void HideLoading(GameObject mLoading)
        {
            // A null or destroyed overlay is ignored.
            if (mLoading)
            {
                SelbenexUtil.DetachFromParent(mLoading);
                mLoadingList.Remove(mLoading);
            }
        }

        /// <summary>
        /// Start and UIScene lock the screen to portrait with a 750x1334 reference resolution and
        /// all autorotation off. Names starting with map switch to landscape at 1334x750, with
        /// autorotation to either landscape side. Any other name changes nothing.
        /// </summary>
        public virtual void SetOrientationBySceneName(string loadedSceneName)
        {
            switch (loadedSceneName)
            {
                case "Start":
                case "UIScene":
                    CanvasScaler.referenceResolution = new Vector2(750, 1334);
                    Screen.orientation = ScreenOrientation.Portrait;
                    Screen.autorotateToLandscapeLeft = false;
                    Screen.autorotateToLandscapeRight = false;
                    Screen.autorotateToPortrait = false;
                    Screen.autorotateToPortraitUpsideDown = false;
                    break;
                default:
                    if (loadedSceneName.StartsWith("map"))
                    {
                        CanvasScaler.referenceResolution = new Vector2(1334, 750);
                        Screen.orientation = ScreenOrientation.LandscapeLeft;
                        Screen.autorotateToLandscapeLeft = true;
                        Screen.autorotateToLandscapeRight = true;
                        Screen.autorotateToPortrait = false;
                        Screen.autorotateToPortraitUpsideDown = false;
                    }

                    break;
            }
        }


        /// <summary>
        /// Top of mViewStack, or null when the stack is empty.
        /// </summary>
        private SelbenexView CurrentView
        {
            get
            {
                if (mViewStack.Count >= 1)
                {
                    SelbenexView vc = (SelbenexView) mViewStack[mViewStack.Count - 1];
                    return vc;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The view just below the top, returned only when the stack holds more than two views;
        /// with two or fewer it returns null.
        /// </summary>
        private SelbenexView NextView
        {
            get
            {
                if (mViewStack.Count > 2)
                {
                    SelbenexView vc = (SelbenexView) mViewStack[mViewStack.Count - 2];
                    return vc;
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
