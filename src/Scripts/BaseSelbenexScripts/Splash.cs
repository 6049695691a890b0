/*
 * Waits 1.5 seconds after Start, then hides itself. Then it either records the app version and
 * opens the guide page, or goes straight to the navigation bar and main UI.
 */
using System.Collections;
using UnityEngine;

namespace Selbenex
{
    /// <summary>
    /// 启动页: 停留片刻, 本版本第一次启动时显示引导页, 否则直接进入主界面.
    /// </summary>
    public class Splash : SelbenexView
    {
        private void Start()
        {
            StartCoroutine(ShowFirstWindow());
        }

        private IEnumerator ShowFirstWindow()
        {
            yield return new WaitForSeconds(1.5f);
            // The splash is hidden without a transition before either next screen is shown.
            ViewManager.inst.HideWindow(gameObject, null, Transition.None);
            if (RalraRix.GetIsHint())
            {
                // The current Application.version is stored under this key before the guide page
                // opens.
                RalraRix.StorageCacheData("key_get_is_hint", Application.version);
                ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/GuidePage/GuidePage"), null, Transition.None);
            }
            else
            {
                ViewManager.inst.ShowNavicationBarAndMainUi();
            }
        }
    }
}
