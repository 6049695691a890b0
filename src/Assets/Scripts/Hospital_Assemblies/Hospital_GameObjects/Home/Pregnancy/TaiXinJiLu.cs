/*
 * Keeps a fetal heart-rate log: it lists the user's readings from "/webservice/getFetalHeartList"
 * in pages of 20 and lets the user add a reading through a slide-in input panel. CommitData checks
 * the date and a value from 0 to 300, then posts to "/webservice/addFetalHeartRecord". When that
 * post succeeds, a verdict text is set from the 120–160 range, page 1 is reloaded and the panel
 * slides out. Each list reply also checks the first two records and shows a warning when they are
 * close in time and both outside 120–160. butStatus tracks whether the panel is open, so the back
 * button closes the panel before it closes the view.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Selbenex;
using LitJson;

public class TaiXinJiLu : SelbenexView, ISelbenexHttpReciever
{
    public Text mInfo;

    public Button btnCommitData;

    public Button btnHelp;

    public Button btnConfirmData;

    public Button btnBack;

    public SelbenexDateInput dateInput;

    public InputField numberInput;

    public SelbenexCachedListView listView;

    public GameObject mInputPanel;

    private GameObject ItemPrefab;
    private SelbenexHttpRequest mRequest;
    /// <summary>
    /// Kept in step with the panel tween: ShowCommitData sets it to 1 and HiddenCommitData sets it
    /// to 0.
    /// </summary>
    private int butStatus = 0;//0 表示直接返回主界面，　1的话，表示点击记录数据之后，　返回按钮表示返回到details界面
    /// <summary>
    /// Read by OnRequestSuccess: 1 rebuilds the list, and higher values add the reply to the end.
    /// </summary>
    private int nextPageIndex = 1; //请求的页面的数据
    private void Awake()
    {
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);

        btnCommitData.onClick.AddListener(ShowCommitData);
        btnHelp.onClick.AddListener(ShowHelp);
        btnConfirmData.onClick.AddListener(CommitData);
        btnBack.onClick.AddListener(OnClickBackBut);
        ItemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/HospitalTools/Pregnancy/HeartCell");
    }

    private void Start()
    {
        // Prefills today's date as yyyy-MM-dd, the same form CommitData converts with
        // getLongFromYMDStr.
        dateInput.text = DateTime.Now.ToString("yyyy-MM-dd");
    
        // The first page is requested from Start, not from OnViewShown, which is empty, so the
        // list loads when the object starts.
        RequestHeartRecordList(1);

        // Header and footer prefabs are instantiated and wired to the pull-to-refresh and
        // load-more handlers.
        listView.AddHeader(SelbenexUtil.Instantiate("UIPrefabs/OnHeaderPullUpdate"),OnHeaderPullUpdate);
        listView.AddFooter(SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"),OnFooterPullUpdate);
    }

    void OnHeaderPullUpdate()
    {
        nextPageIndex = 1;
        RequestHeartRecordList(1);
    }

    void OnFooterPullUpdate()
    {
        ++nextPageIndex;
        RequestHeartRecordList(nextPageIndex);
    }

    public override void OnViewShown(object data, object result)
    {
    }

    private void OnClickBackBut()
    {
        if (butStatus == 1)
        {
            HiddenCommitData();
        }
        else
        {
            ViewManager.inst.HideWindow(gameObject,null,Transition.PushOutToBottom,null);
        }

    }

    private void ShowCommitData()
    {
        // Moves the panel from x=750 to x=0 at a fixed y of -64 over 0.2; HiddenCommitData runs
        // the same tween in reverse.
        SelbenexTweener.BeginPosTween(mInputPanel,new Vector3(750f,-64f,0f),new Vector3(0f,-64f,0f),null,0.2f);
        butStatus = 1;
    }

    private void HiddenCommitData()
    {
        SelbenexTweener.BeginPosTween(mInputPanel,new Vector3(0f,-64f,0f),new Vector3(750f,-64f,0f),null,0.2f);
        butStatus = 0;
    }

    private void ShowHelp()
    {
        JsonData data = new JsonData();
        data["title"] = "如何记录胎心";
        data["url"] = "http://app.pregnancy-care.example//webservice/viewHelp?code=T100";

        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate ("UIPrefabs/Repository/KnowledgeDetail"), data, Transition.PushInFromBottom, null);
    }

    
    private void CommitData()
    {
        //胎心的范围是0-300，超出此范围就不允许提交，否则就可以提交到服务器
        if (string.IsNullOrEmpty(dateInput.text))
        {
            ViewManager.inst.ShowDialog("请输入正确的数据~");
            return;
        }
        int count;
        // Non-numeric text and values outside 0–300 show the same message; for example, "abc" and
        // "301" are rejected, while "0" and "300" pass.
        if (int.TryParse(numberInput.text, out count))
        {
            if (int.Parse(numberInput.text) < 0 || int.Parse(numberInput.text) >300)
            {
                ViewManager.inst.ShowDialog("抱歉，您输入的胎心不合理~");
                return;
            }
        }
        else
        {
            ViewManager.inst.ShowDialog("抱歉，您输入的胎心不合理~");
            return;
        }
       

        long currentTImeStamp = SelbenexTimeManager.getLongFromDateTime(DateTime.Now);
        long selectedTimeStamp = SelbenexTimeManager.getLongFromYMDStr(dateInput.text);

        // A selected date whose timestamp is later than the current moment is rejected.
        if (selectedTimeStamp > currentTImeStamp)
        {
            ViewManager.inst.ShowDialog("抱歉，不可以记录往后的日期~");
            return;
        }
        
        
        // The raw text is sent as move_count; the verdict shown afterwards is worked out again
        // from the input field in OnRequestSuccess.
        RequestAddHeartRecord(numberInput.text);
    }

    //请求获取胎心的记录
    private void RequestHeartRecordList(int PageIndex)
    {
        JsonData request = new JsonData ();
        request ["userid"] = MireDex.userInfo.getUid();
        request ["token"] = MireDex.userInfo.getToken();
        // The list request also sends the user's due date and asks for 20 records per page.
        request["due_date"] = MireDex.userInfo.getDue_date();
        request["now_page"] = PageIndex;
        request["page_size"] = 20;
        mRequest.RequestUrlByPost ("/webservice/getFetalHeartList", request);			

    }


    /// <summary>
    /// 提交记录保存胎心
    /// </summary>
    private void RequestAddHeartRecord(string v)
    {
        JsonData request = new JsonData ();
        request ["userid"] = MireDex.userInfo.getUid();
        request ["token"] = MireDex.userInfo.getToken();
        request["move_count"] = v;
        mRequest.RequestUrlByPost ("/webservice/addFetalHeartRecord", request);	
    }

    #region ISelbenexHttpReciever implementation

    public void OnRequestSuccess(string url, JsonData data)
    {
        if(url.Equals("/webservice/getFetalHeartList"))
        {
            Debug.Log ("请求到的用户的胎心数据是：" + data.ToJson());
            
            JsonData Jdata = data["list"];
            // Needs at least two records and compares records 0 and 1 of every page reply, later
            // pages included. For example, readings of 170 and 110 within the window trigger the
            // warning, while 170 and 140 do not, because 140 is in range.
            if (Jdata.Count > 1)
            {
                string time1 = Jdata[0].optString("record_date");
                string time2 = Jdata[1].optString("record_date");
                long time1Stamp = SelbenexTimeManager.getLongFromYMDHMSStr(time1);
                long time2Stamp = SelbenexTimeManager.getLongFromYMDHMSStr(time2);

                //表示前10分钟提交了两次胎心，　并且两次的胎心的值不在标准值内
                if (time1Stamp - time2Stamp <  600000L && TaiXinIsNormal(Jdata[0], Jdata[1]))
                {
                    mInfo.text = "胎儿胎心异常，建议立刻去医院就诊!";
                }
            }
            
            List<object> listData = new List<object>();

            for (int i = 0; i < Jdata.Count; ++i)
            {
               
                listData.Add(Jdata[i]);
            }

            if (nextPageIndex == 1)
            {
				
                listView.InitWith(listData, ItemPrefab);
            }
            else
            {
                listView.AddListDataAndUpdateView(listData);
            }

            listView.NotifyHeaderLoaded();
            listView.NotifyFooterLoaded(listData.Count > 0);
            
        }
        else if (url.Equals("/webservice/addFetalHeartRecord"))
        {
            ViewManager.inst.ShowToast("记录胎心成功~");
            int count;
            // The input field still holds the submitted value here. For example, 150 gives the
            // normal text, while 119 or 161 give the warning.
            int.TryParse(numberInput.text,out count);
            if (count < 120)
            {
                mInfo.text = "胎心异常，建议宝妈重新监测或咨询医生哟！";
            }else if (count >= 120 && count <= 160)
            {
                mInfo.text = "胎心正常，宝妈要继续加油哟！";
            }else if (count > 160)
            {
                mInfo.text = "胎心异常，建议宝妈重新监测或咨询医生哟！";
            }
            
            // Back to page 1, so the reload replaces the list and includes the new record.
            nextPageIndex = 1;
            RequestHeartRecordList(1);
            HiddenCommitData();
        }
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
        // Both pull indicators are released even on failure, and the footer is given false.
        listView.NotifyHeaderLoaded();
        listView.NotifyFooterLoaded(false);
    }

    #endregion

    /// <summary>
    /// No loading indicator is shown for these requests.
    /// </summary>
    public void OnRequestStart(string url)
    {
        
    }
    
    public void OnRequestEnd(string url)
    {
        
    }
    /// <summary>
    /// 判断两次测量的心跳是否不合理
    /// </summary>
    private bool TaiXinIsNormal(JsonData data1, JsonData data2)
    {
        int count1;
        int.TryParse(data1.optString("move_count"),out count1);
        int count2;
        int.TryParse(data2.optString("move_count"),out count2);

        // True only when both readings lie outside 120–160. A missing or non-numeric move_count
        // makes TryParse give 0, which counts as outside the range.
        if ( (count1 < 120 || count1 > 160) && (count2 < 120 || count2 > 160))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
