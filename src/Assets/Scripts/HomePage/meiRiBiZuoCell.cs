/*
 * Displays one daily to-do item from mData and records completions per day under the cache key
 * doItEveryDay, as comma-joined yyyy-MM-dd*id entries. Start captures today's date and wires the
 * buttons, then ShowData chooses the layout and completion icon. Viewing opens a window chosen by
 * the item's type. Finishing asks for confirmation, after which OnclickYes rewrites the stored
 * list and broadcasts "missonOK".
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Selbenex;

public class meiRiBiZuoCell : MonoBehaviour
{
    public JsonData mData;

    public Image mIsFinishImage;//是否已经完成
    public Text mNumberText;//序列号
    public Text mContent;//内容
    public Image iv_bg;
    public Text tv_special_type;


    public Sprite mYes;
    public Sprite mNo;
    public Sprite mSpecial1;
    public Sprite mSpecial2;

    public Button mLookContent;//查看内容
    public Button mIsFinish;//设置是否完成

    string mNowDay;
    /// <summary>
    /// Set to "1" when today's stored entries hold this item's id, or after confirmation; nothing
    /// here resets it.
    /// </summary>
    string isFinish = "0";
    string key = "doItEveryDay";

    /// <summary>
    /// A future item hides its finish button, and OnClickFinish ignores it.
    /// </summary>
    bool isFuture;
    // Use this for initialization
    void Start()
    {

        // Uses the same format as the date half of each stored entry and is captured once in
        // Start.
        mNowDay = System.DateTime.Now.Date.ToString("yyyy-MM-dd");

        mIsFinish.onClick.AddListener(OnClickFinish);
        mLookContent.onClick.AddListener(OnClickLookContent);

        ShowData();

    }

    //显示数据
    void ShowData()
    {
        // The special types swap the numbered layout for a background sprite and a prefixed title;
        // the number and content texts are hidden but still filled below.
        if ("special_4".Equals(mData.optString("type")))
        {
            iv_bg.sprite = mSpecial1;
            iv_bg.gameObject.SetActive(true);
            tv_special_type.text = "1 " + mData.optString("title");
            mNumberText.gameObject.SetActive(false);
            mContent.gameObject.SetActive(false);

        }
        else if ("special_5".Equals(mData.optString("type")))
        {
            iv_bg.gameObject.SetActive(true);
            iv_bg.sprite = mSpecial2;
            tv_special_type.text = "2 " + mData.optString("title");
            mNumberText.gameObject.SetActive(false);
            mContent.gameObject.SetActive(false);
        }


        RalraRix.setTextSize(mContent);
        RalraRix.setTextSize(mNumberText);

        if (mData != null)
        {
            // isFuture must hold a JSON boolean for this cast.
            isFuture = (bool)mData["isFuture"];
            if (isFuture)
            {
                mIsFinish.gameObject.SetActive(false);
            }
            if (PlayerPrefs.HasKey(key))
            {
                string value = RalraRix.GetCacheData(key);
                string[] missList = value.Split(',');
                for (int i = 0; i < missList.Length; i++)
                {
                    // Each entry splits on '*' into date and id; only today's entries count, so
                    // completions from earlier days no longer mark the item.
                    string[] m = missList[i].Split('*');
                    if (m[0].Equals(mNowDay))
                    {
                        if (m[1].Equals(mData.optString("id")))
                        {
                            isFinish = "1";
                        }
                    }
                }
            }
            if ("1".Equals(isFinish))
            {
                mIsFinishImage.sprite = mYes;
            }
            else
            {
                mIsFinishImage.sprite = mNo;
            }
            string title = mData.optString("title");
            mNumberText.text = mData.optString("number");
            RalraRix.ChangeTextContent(title, mContent, 1);
        }
    }

    //点击查看内容
    void OnClickLookContent()
    {
        if (RalraRix.JudgeLogin(false))
        {

            // special_4 opens a fixed window with no data. special_5 and 1 open the knowledge
            // detail window after overwriting mData's title, and special_5 also its url, using
            // week 0 when none is set. 3 sends a new record keyed by the item id. Any other type
            // does nothing.
            if ("special_4".Equals(mData.optString("type")))
            {

                ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Healthy/BirthDefectsPrevention") as GameObject, null, Transition.PushInFromBottom);

            }
            else if ("special_5".Equals(mData.optString("type")))
            {
                mData["title"] = "孕妈变化";
                if (!string.IsNullOrEmpty(mData.optString("week")))
                {
                    mData["url"] = "http://knowledge.example//webservice/knowledgeHorizontalByWeek?typeCode=K102&week=" + mData.optString("week");
                }
                else
                {
                    mData["url"] = "http://knowledge.example//webservice/knowledgeHorizontalByWeek?typeCode=K102&week=0";
                }
                GameObject missions = SelbenexUtil.Instantiate("UIPrefabs/Repository/KnowledgeDetail") as GameObject;
                ViewManager.inst.ShowWindow(missions, mData, Transition.PushInFromBottom);
            }
            else if ("3".Equals(mData.optString("type")))
            {
                JsonData data = new JsonData();
                data["type_code"] = "T00";
                data["key_word"] = mData.optString("id");
                ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Pregnancy/TaiJiaoYinyue") as GameObject, data, Transition.PushInFromBottom);
            }
            else if ("1".Equals(mData.optString("type")))
            {
                mData["title"] = "每日必做";
                GameObject missions = SelbenexUtil.Instantiate("UIPrefabs/Repository/KnowledgeDetail") as GameObject;
                ViewManager.inst.ShowWindow(missions, mData, Transition.PushInFromBottom);
            }


        }
    }

    //完成事项
    void OnClickFinish()
    {
        if (isFuture)
            return;
        if (RalraRix.JudgeLogin(false))
        {
            // Only an unfinished item asks for confirmation; finishing cannot be undone from this
            // cell.
            if (isFinish.Equals("0"))
            {
                ViewManager.inst.ShowDialog("您确定完成此项了吗？", OnclickYes, OnclickNo, null);
            }
        }
    }

    void OnclickYes(object data)
    {

        // Keeps only today's stored entries, then appends this item. E.g. "A*3,B*5" with today B
        // and id 7 becomes "B*5,B*7".
        string missList = null;

        mIsFinishImage.sprite = mYes;
        isFinish = "1";
        if (PlayerPrefs.HasKey(key))
        {

            string value = RalraRix.GetCacheData(key);
            string[] temp = value.Split(',');
            for (int i = 0; i < temp.Length; i++)
            {
                string[] m = temp[i].Split('*');
                if (m[0].Equals(mNowDay))
                {
                    if (string.IsNullOrEmpty(missList))
                        missList = temp[i];
                    else
                        missList = missList + "," + temp[i];
                }
            }
        }
        if (string.IsNullOrEmpty(missList))
            missList = mNowDay + "*" + mData.optString("id");
        else
            missList = missList + "," + mNowDay + "*" + mData.optString("id");

        RalraRix.StorageCacheData(key, missList);
        // MissionSucess listens for this message and plays its celebration.
        Messenger.Broadcast("missonOK");
    }
    void OnclickNo(object data)
    {

    }

}
