/*
 * List cell for a hot forum post: once started, it fills its texts and author avatar from mData. A
 * tap opens either the native post details view or, when the post has an "out_url", a
 * KnowledgeDetail window given the title and url. mData must be assigned before Start runs,
 * because the fields are filled only there.
 */
using Selbenex;
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;

public class HotPostCell : SelbenexView
{
    public Text tv_author;
    public Text tv_title;
    public Text tv_content;
    public Text tv_time;
    public Text tv_liulanliang;
    public Text tv_thumup_number;
    public Text tv_comment_number;
    public RawImage iv_author;
    public Button btn_bg;
    public JsonData mData;

    private SelbenexImageDownloader mDownloader;
    // Use this for initialization
    void Start()
    {
        // The downloader is attached to the avatar's object. Download is called only when "imgurl"
        // is non-empty, so posts without one keep the avatar's existing texture.
        mDownloader = iv_author.gameObject.AddComponent<SelbenexImageDownloader>();
        btn_bg.onClick.AddListener(mClickBgEvent);
        ShowData();
    }

    private void ShowData()
    {
        RalraRix.setTextSize(tv_title);
        RalraRix.setTextSize(tv_content);
        // With null data, the text sizes are still set but no fields are filled.
        if (mData != null)
        {
            if (!String.IsNullOrEmpty(mData.optString("imgurl")))
            {
                mDownloader.Download(mData.optString("imgurl"), 0);
            }
            tv_author.text = mData.optString("member_name");
            RalraRix.ChangeTextContent(mData.optString("title"), tv_title, 1);
            RalraRix.ChangeTextContent(mData.optString("content"), tv_content, 2);
            tv_time.text = mData.optString("publish_time");
            tv_liulanliang.text = "浏览量 " + mData.optString("views");
            tv_thumup_number.text = mData.optString("zan_count");
            tv_comment_number.text = mData.optString("reply_count");
        }
    }

    //点击了背景
    private void mClickBgEvent()
    {
        // Taps do nothing unless RalraRix.JudgeLogin(false) returns true and data is present.
        if (RalraRix.JudgeLogin(false) && mData != null)
        {
            if (String.IsNullOrEmpty(mData.optString("out_url")))
            {
                // An empty or missing "out_url" means an in-app post, opened natively by its "id".
                SelbenexNativeManager.inst.PushToPostDetailsView(mData.optString("id"));
            }
            else//跳转外链
            {
                JsonData jsonData = new JsonData();
                jsonData["title"] = mData.optString("title");
                jsonData["url"] = mData.optString("out_url");
                GameObject gobj = SelbenexUtil.Instantiate("UIPrefabs/Repository/KnowledgeDetail");
                ViewManager.inst.ShowWindow(gobj, jsonData, Transition.PushInFromBottom);
            }

        }
    }
}
