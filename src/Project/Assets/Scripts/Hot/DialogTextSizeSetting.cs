/*
 * Runs a text-size dialog with three toggles that map to "1", "2" and "3". After Start wires the
 * toggles, ShowData loads the cached choice, copies it into SelbenexConst.textSizeTYpe and turns
 * on the matching toggle. OK saves type to the cache, sets the global value, sends it to the
 * native side and closes. Back closes without saving, and an unsaved selection is lost when the
 * dialog closes.
 */
using System;
using Selbenex;
using UnityEngine;
using UnityEngine.UI;

public class DialogTextSizeSetting : SelbenexView
{
	public Button btn_ok ,btn_back ;
	public Toggle tg_1,tg_2, tg_3;
	
	/// <summary>
	/// Used when no value is cached.
	/// </summary>
	private string type = "2" ;
    void Start()
    {
    	btn_back.onClick.AddListener ( mCLickBackEvent );
    	btn_ok.onClick.AddListener ( mCLickOkEvent ) ;
    	tg_1.onValueChanged.AddListener ( mTg1ChangeEvent ) ;
    	tg_2.onValueChanged.AddListener ( mTg2ChangeEvent ) ;
    	tg_3.onValueChanged.AddListener ( mTg3ChangeEvent ) ;
    	// Called after the listeners are added, so switching a toggle on here also runs its
    	// handler, which sets the same type.
    	ShowData () ;
    }

    private void ShowData ()
    {
    	if (!string.IsNullOrEmpty ( RalraRix.GetCacheData ( "KEY_TEXT_SIZE_SETTING_KEY" ) ))
    	{
    		// A cached value other than "1" to "3" is still adopted as type, but no toggle is
    		// switched on.
    		type = RalraRix.GetCacheData("KEY_TEXT_SIZE_SETTING_KEY");
            SelbenexConst.textSizeTYpe = type;
    	}
    	
    	if ( "1".Equals ( type ) )
    	{
    		tg_1.isOn = true ;
    	}
    	else if ("2".Equals ( type ) )
    	{
    		tg_2.isOn = true;
    	}
    	else if ("3".Equals ( type ) )
    	{
    		tg_3.isOn = true;
    		
    	}
    	
    }

    private void mCLickOkEvent ()
    {
        RalraRix.StorageCacheData("KEY_TEXT_SIZE_SETTING_KEY", type);
        SelbenexConst.textSizeTYpe = type;
        SelbenexNativeManager.inst.SendTextSizeTYpeToMobile(SelbenexConst.textSizeTYpe);
		this.mCLickBackEvent();
    }

	private void mCLickBackEvent ()
	{
		ViewManager.inst.HideMaskWindow(gameObject) ;
	}

	private void mTg1ChangeEvent ( bool arg0 )
	{
		// Switching a toggle off is ignored; type changes only when some toggle is switched on.
		if ( arg0 )
		{
			SelbenexUtil.Log("选中了tg1 ======== ");
			type = "1" ;
		}
	}

	private void mTg2ChangeEvent ( bool arg0 )
	{
		if ( arg0 )
		{
			SelbenexUtil.Log("选中了tg2 ======== ");
			type = "2" ;
		}
	}

	private void mTg3ChangeEvent ( bool arg0 )
	{
		if ( arg0 )
		{
			SelbenexUtil.Log("选中了tg3 ======== ");
			type = "3" ;
		}
	}
}
