/*
 * Lets the user pick a due date from a child date picker, then either hands that date back to the
 * view that opened it or saves it to the server. Awake wires the HTTP request component and the
 * picker callbacks, and OnViewShown sets the mode from the data passed in. OnDateResult stores
 * each picked date both as a timestamp and as a date string. In mode 1 the picker's button closes
 * the window with that string, if the date passes the due-date check. Otherwise a separate button
 * posts the date to /webservice/editUser, and a successful response updates the cached user info.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;
using UnityEngine.Networking;
public class CalculateDate:SelbenexView,ISelbenexHttpReciever
{
  [Header ("headerTrans")]
  public RectTransform headerTrans;
  [Header ("时间日期")]
  public Text mDateTime;
  [Header ("设置预产期的按钮")]
  public Button mSetUpMyDueDate;
  /// <summary>
  /// 1：第一次设置预产期  2：更改预产期
  /// </summary>
  /// <returns>The type.</returns>
  int type;
  /// <summary>
  /// The request.网络请求相关
  /// </summary>
  /// <returns>The request.</returns>
  SelbenexHttpRequest _request;
  /// <summary>
  /// 结果
  /// </summary>
  /// <returns>The due date.</returns>
  string mDueDate;
  /// <summary>
  /// 选中的时间戳
  /// </summary>
  /// <returns>The end time.</returns>
  long endTime;
  /// <summary>
  /// The date picker.日期滚动列表
  /// </summary>
  /// <returns>The date picker.</returns>
  UIDatePicker datePicker;
  void Awake ()
  {
    _request = gameObject.AddComponent<SelbenexHttpRequest>();
    _request.SetReciever(this);
    datePicker= gameObject.GetComponentInChildren<UIDatePicker>();
    datePicker.SetOnResultCallback(OnDateResult);
    datePicker.SetOnClickCallback(OnClickButton);
    mSetUpMyDueDate.onClick.AddListener(OnClickSetUpMyDueDate);
    // Starts hidden; OnDateResult shows it only when type is not 1 and a date has been picked.
    mSetUpMyDueDate.gameObject.SetActive(false);
    if (RalraRix.isiPhoneX()) {
      this.headerTrans.anchoredPosition3D = new Vector2(0, 48);
      this.headerTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 176);
    }
  }
  // Use this for initialization
  void Start ()
  {
    gameObject.GetComponentInChildren<UIDatePicker>().SetShowDate(2, false);
    // Today's date stays shown until the picker reports a selection.
    mDateTime.text=DateTime.Now.ToString("yyyy年MM月dd日") ;    
  }
  /// <summary>
  /// 页面展示后传过来的值
  /// </summary>
  /// <returns>The view shown.</returns>
  /// <param name="data">Data.</param>
  /// <param name="result">Result.</param>
  public override void OnViewShown (object data, object result)
  {
    if (data != null) {
      // The data must be a boxed int, or the unboxing throws. If it is null, type stays 0 and the
      // view behaves like the change mode.
      type = (int)data;
    }
  }
  void OnDateResult (string y, string m, string d)
  {
    string oldData = y + "-" + m + "-" + d;
    mDateTime.text = RalraRix.getCurrentCalculateDate(y, m, d);
    // The label text is parsed to a timestamp and then formatted back, so endTime and mDueDate
    // always hold the same date.
    endTime = SelbenexTimeManager.getLongFromYMDStr(mDateTime.text);
    mDueDate = SelbenexTimeManager.getYMDStrFromLong(endTime);
    if (type != 1) {
      mSetUpMyDueDate.gameObject.SetActive(true);
    }
  }
  /// <summary>
  /// 设置预产期按钮点击
  /// </summary>
  void OnClickSetUpMyDueDate ()
  {
    // If no date was picked yet, endTime is still 0. Nothing is sent when the check fails.
    if (RalraRix.isRightOfDueDate(endTime, 1)) {
      JsonData param = new JsonData();
      param ["token"] = MireDex.userInfo.getToken();  
      param ["userid"] = MireDex.userInfo.getUid();
      param ["due_date"] = mDueDate;
      _request.RequestUrlByPost("/webservice/editUser",param,"1");
    }
  }
  void OnClickButton ()
  {
    // Only the first-time mode answers this button. Closing passes mDueDate back as the view's
    // result.
    if (type == 1) {   
                        //第一次设置预产期
      if (RalraRix.isRightOfDueDate(endTime, type)) {   
                            //正确的预产期
        ViewManager.inst.HideWindow(gameObject, mDueDate, Transition.PushOutToBottom, null, true);
      }      
    }
  }
  public void OnRequestSuccess (string url, JsonData data)
  {
    if (url.Equals("/webservice/editUser")) {
      ViewManager.inst.ShowToast("设置预产期成功~");
      // The local due date changes only after the server confirms.
      MireDex.userInfo.setDue_date(mDueDate);
    }
  }
  public void OnRequestError (string url, string status, string msg)
  {
    // The local due date is left unchanged on failure.
    RalraRix.HandleError(status, msg);   
  }
  public void OnRequestStart (string url)
  {
  }
  public void OnRequestEnd (string url)
  {
  }
}
