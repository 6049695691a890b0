/*
 * Keeps a static handle to this root component and caches the scene's EventSystem in Awake. In
 * Start it passes the active scene's name to ViewManager, first to set the screen orientation and
 * then to build the UI. The back key just removes the top view.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Selbenex
{
    /// <summary>
    /// 程序入口: 挂在场景的根Canvas上, 其余管理器(ViewManager, SelbenexNativeManager...)都添加到这个GameObject上.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class ApplicationManager : MonoBehaviour
    {
        /// <summary>
        /// Awake assigns this field, so if several instances exist it refers to the one that woke
        /// last.
        /// </summary>
        public static ApplicationManager inst;

        /// <summary>
        /// 场景里的EventSystem, 界面切换动画期间用它屏蔽输入
        /// </summary>
        public EventSystem CurrentEventSystem { get; private set; }

        private void Awake()
        {
            inst = this;
            // EventSystem.current is read only once, so if the scene's current EventSystem changes
            // later, this property still points to the old one.
            CurrentEventSystem = EventSystem.current;
        }

        private void Start()
        {
            string sceneName = SceneManager.GetActiveScene().name;
            // Orientation is set before the UI is built, so the views are created under the final
            // screen layout.
            ViewManager.inst.SetOrientationBySceneName(sceneName);
            ViewManager.inst.SetUIBySceneName(sceneName, null);
        }

        /// <summary>
        /// 手机的返回键
        /// </summary>
        public void OnBackKey()
        {
            ViewManager.inst.RemoveTopView();
        }
    }
}
