/*
 * Settings page with a back button and a logout button. Logout only sets MireDex.isLogin to 0 and
 * then closes the page the same way back does. The page creates an HTTP request component and
 * routes its errors to HandleError, but this class posts nothing itself.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

using Selbenex;
using DG.Tweening;
 
public class MyHomeSetting : SelbenexView , ISelbenexHttpReciever  {

    public Button backBtn;
    public Button logoutBtn;
    private SelbenexHttpRequest _request ;
	
	void Start ()
    {
        _request = gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever ( this );

        backBtn.onClick.AddListener ( backToMyHomePanel );
        logoutBtn.onClick.AddListener ( logout );
    }
    
    void Update ()
    {
    }

    private void backToMyHomePanel ()
    {
        // Slides out to the right with a linear curve.
        ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToRight, SelbenexTweenCurves.TweenMethod.Linear, true, true);
    }

    private void logout ()
    {
        // Only the flag changes here; no token or user info is cleared.
        MireDex.isLogin = 0 ;
        this.backToMyHomePanel();
    }

    #region implemented abstract members of SelbenexBaseReciever

    public void OnRequestError (string url, string status, string msg)
    {
        RalraRix.HandleError(status,msg) ;
    }

    public void OnRequestSuccess (string url, LitJson.JsonData data)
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
