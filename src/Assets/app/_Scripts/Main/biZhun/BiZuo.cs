/*
 * Switches between two gallery pages, 必做 and 食谱, with a sliding highlight bar and two tab buttons.
 * The isBiZuo flag records the current tab; button clicks and gallery scrolling both update it,
 * and the daily-data broadcast handler uses it to decide whether to resize the host MainActivity.
 * Start builds the two gallery entries with their cell prefabs, hooks the scroll and move-finish
 * listeners and scrolls to page 0. The scroll position moves the bar and recolors the button
 * labels, and after a move ends the host height is refreshed half a second later.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;
using Selbenex;

public class BiZuo : SelbenexView, ISelbenexGallatyMoveListener
{
    public Button BiZuoBtn;
    public Button RecipesBtn;
    public Image titleBG;
    public SelbenexSpecialGallaryView gallery;
    public MainActivity mainActivity;
    public bool isBiZuo = true;
    // Use this for initialization
    void Start()
    {
        // OnDestroy removes this with the same name and type arguments; a mismatch would leave the
        // handler subscribed.
        Messenger.AddListener<string, int, int>("BC_MEIRI_REQUEST_SUCCESS", RequestMeiriDataSuccess);
        BiZuoBtn.onClick.AddListener(clickBeiYun);
        RecipesBtn.onClick.AddListener(clickHuaiYun);
        isBiZuo = true;
        GameObject BiZuoCellObject = SelbenexUtil.GetPrefab("UIPrefabs/Main/BiZuo/BiZuoCell");
        GameObject recipesCell= SelbenexUtil.GetPrefab("UIPrefabs/Main/BiZuo/RecipesCell");
        List<object> list = new List<object>();
        List<GameObject> Cells = new List<GameObject>();
        // Builds two parallel lists: entry i is a dictionary holding key i with an empty string,
        // paired by index with its prefab, so index 0 uses BiZuoCell and index 1 uses RecipesCell.
        for (int i = 0; i < 2; i++)
        {
            Dictionary<int, string> dic = new Dictionary<int, string>();
            dic.Add(i, string.Empty);
            list.Add(dic);
            if (i == 0)
            {
                Cells.Add(BiZuoCellObject);
            }
            else if (i == 1)
            {
                Cells.Add(recipesCell);
            }
        }
        gallery.InitWith(list, Cells);
        gallery.scrollRect.onValueChanged.AddListener(galleryScrolling);
        gallery.setMoveFinishListener(this);
        gallery.ScrollTo(0);
    }
    void OnDestroy()
    {
        Messenger.RemoveListener<string, int, int>("BC_MEIRI_REQUEST_SUCCESS", RequestMeiriDataSuccess);
    }
    /// <summary>
    /// 每日任务请求回调
    /// </summary>
    /// <param name="status"></param>
    /// <param name="bizuoCount"></param>
    /// <param name="recipesCount"></param>
    private void RequestMeiriDataSuccess(string status, int bizuoCount,int recipesCount)
    {
        // A null or empty status is ignored.
        if (string.IsNullOrEmpty(status))
        {
            return;
        }
        // Reacts only when the status matches the visible tab: "1" while on 必做, "3" while on 食谱;
        // for example, status "3" while isBiZuo is true is ignored.
        if (this.isBiZuo  && "1".Equals(status))
        {
            SelbenexUtil.Log("主界面显示的每日必做，并且每日必做请求数据成功，去刷新主界面必做模块的高度");
            mainActivity.initBiZuoHeight(bizuoCount, recipesCount, isBiZuo);
        }
        else if (!this.isBiZuo && "3".Equals(status))
        {
            SelbenexUtil.Log("/主界面显示的每日食谱，并且每日食谱请求数据成功，去刷新主界面必做模块的高度");
            mainActivity.initBiZuoHeight(bizuoCount, recipesCount, isBiZuo);
        }
    }

    public override void OnViewShown(object data, object result)
    {
    }


    private void clickBeiYun()
    {
        SelbenexUtil.Log("切换到必做" + isBiZuo);
        // Clicking the tab that is already active does nothing, so the tween is never replayed.
        if (!isBiZuo)
        {
            isBiZuo = true;
            BiZuoBtn.GetComponentInChildren<Text>().color = new Color32(255, 255, 255, 255);
            RecipesBtn.GetComponentInChildren<Text>().color = new Color32(178, 190, 196, 255);
            gallery.ScrollTo(0);
            if (mainActivity != null)
            {
                mainActivity.UpDateHeight(true);
            }
            // The two end points match galleryScrolling's mapping: -182 is scroll 0 (必做) and 184
            // is scroll 1 (食谱).
            SelbenexTweener.BeginPosTween(titleBG.gameObject, new Vector3(184, 0, 0), new Vector3(-182, 0, 0), null, 0.1f);
        }
    }
    private void clickHuaiYun()
    {
        SelbenexUtil.Log("切换到食谱" + isBiZuo);
        if (isBiZuo)
        {
            isBiZuo = false;
            RecipesBtn.GetComponentInChildren<Text>().color = new Color32(255, 255, 255, 255);
            BiZuoBtn.GetComponentInChildren<Text>().color = new Color32(178, 190, 196, 255);
            gallery.ScrollTo(1);
            if (mainActivity != null)
            {
                mainActivity.UpDateHeight(false);
            }
            SelbenexTweener.BeginPosTween(titleBG.gameObject, new Vector3(-182, 0, 0), new Vector3(184, 0, 0), null, 0.1f);
        }
    }
    private void galleryScrolling(Vector2 v)
    {
        SelbenexUtil.Log("galleryScrolling==========="+v.ToString());
        // Overscroll values outside 0..1 leave the bar where it is.
        if (v.x >= 0 && v.x <= 1)
        {
            Vector3 v1 = titleBG.transform.localPosition;
            // Maps normalized scroll to bar x: 0 gives -182, 0.5 gives 1 and 1 gives 184.
            v1.x = 366 * v.x - 182;
            titleBG.transform.localPosition = v1;
        }
        // Exactly 0.5 counts as the 食谱 tab; the flag follows the scroll, so drags change the tab
        // without a click.
        if (v.x >= 0.5f)
        {
            RecipesBtn.GetComponentInChildren<Text>().color = new Color32(255, 255, 255, 255);
            BiZuoBtn.GetComponentInChildren<Text>().color = new Color32(178, 190, 196, 255);
            isBiZuo = false;
        }
        if (v.x < 0.5f)
        {
            BiZuoBtn.GetComponentInChildren<Text>().color = new Color32(255, 255, 255, 255);
            RecipesBtn.GetComponentInChildren<Text>().color = new Color32(178, 190, 196, 255);
            isBiZuo = true;
        }
    }
    public override void OnCoveredAnimation()
    {
        base.OnCoveredAnimation();
    }
    public override void OnResumeAnimation()
    {
        base.OnResumeAnimation();
    }
    public void OnEndMove()
    {
        // With no host set nothing is scheduled, because UpDateView would dereference
        // mainActivity.
        if (mainActivity != null)
        {
            // Invoked by method name, so renaming UpDateView silently stops the refresh; the 0.5
            // second delay lets the scroll settle first.
            Invoke("UpDateView", 0.5f);
        }
    }
    private void UpDateView()
    {
        // Reads isBiZuo when the delayed call fires, by which time galleryScrolling has set it
        // from the final scroll position.
        mainActivity.UpDateHeight(isBiZuo);
    }
}
