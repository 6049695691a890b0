/*
 * Drives an agreement window in which the Next button's interactable state follows a toggle. Next
 * swaps this window for the insurance info window, and three clause buttons open clause pages, two
 * in a native web view and one as another pushed window. Start attaches an HTTP request component
 * with this view as its receiver, and request errors are handed to RalraRix.HandleError.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

public class Agreement:SelbenexView,ISelbenexHttpReciever
{
  public Button CloseBtn;  
  SelbenexHttpRequest _request;
  public UnityEngine.UI.Toggle AgreeTog;
  public UnityEngine.UI.Button NextBtn;
  public UnityEngine.UI.Button AddClause1;
  public UnityEngine.UI.Button AddClause2;
  public UnityEngine.UI.Button AddClause3;

  void Start ()
  {
    _request = gameObject.AddComponent<SelbenexHttpRequest>();
    _request.SetReciever(this);

    CloseBtn.onClick.AddListener(CloseMe);
    AgreeTog.onValueChanged.AddListener(ClickAgreeTog);
    NextBtn.onClick.AddListener(ClickNext);
    AddClause1.onClick.AddListener(ClickAC1); 
    AddClause2.onClick.AddListener(ClickAC2);
    AddClause3.onClick.AddListener(ClickAC3);
  }

  /// <summary>
  /// Mirrors the toggle straight into NextBtn.interactable. This runs only when the toggle changes,
  /// so the button's first state comes from the scene.
  /// </summary>
  void ClickAgreeTog (bool agree)
  {
    if (agree) {
      NextBtn.interactable = true;
    } else {
      NextBtn.interactable = false;
    }
  }

  /// <summary>
  /// Opens the next window first, then slides this one out to the left rather than down as CloseMe
  /// does.
  /// </summary>
  void ClickNext ()
  {
    ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Insurance/InsuranceInfo"), null, Transition.PushInFromBottom, null, true);
    ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToLeft, SelbenexTweenCurves.TweenMethod.Linear);
  }

  void CloseMe ()
  {
    ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToBottom, null,true);
  }

  void ClickAC1 ()
  {
   
    SelbenexNativeManager.inst.StartWebViewFromMobile("myywshbx", "母婴意外伤害保险（B款）条款","1");
  }

  void ClickAC2 ()
  {
    
    SelbenexNativeManager.inst.StartWebViewFromMobile("fjmyjbbx", "附加母婴疾病保险（B款）条款","1");

  }

  void ClickAC3 ()
  {
    ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Insurance/AddClause3"), null, Transition.PushInFromBottom, null, true);
  }


  #region ISelbenexHttpReciever implementation

  /// <summary>
  /// Of the four receiver callbacks, this is the only one with a body.
  /// </summary>
  public void OnRequestError (string url, string status, string msg)
  {
    RalraRix.HandleError(status, msg);
  }

  public void OnRequestSuccess (string url, JsonData data)
  {
  }

  public void OnRequestStart (string url)
  {
  }

  public void OnRequestEnd (string url)
  {

  }

  #endregion
}
