/*
 * A role picker that fills a list snapping to items from the entries passed as view data. As the
 * user scrolls, it records the entry of the cell at the list's current position. OK hands that
 * entry to the callback from SetOnResultCallback, then hides the dialog. Cancel, or being shown
 * without data, only hides it.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Selbenex;
using UnityEngine.UI;
using UnityEngine.Events;

public class LDDIalogSelectRole : SelbenexView {
	private SelbenexCachedListView mListView;
	public Button btn_ok, btn_cancel;
	private GameObject itemPrefab;
	private JsonData SelectRole;

	private List<object> textData;
	private UnityAction<JsonData> OnResult;

	void Start () {
		itemPrefab = SelbenexUtil.GetPrefab ("UIPrefabs/MyHome/RoleSelectCell");
		btn_ok.onClick.AddListener (mClickOkEvent);
		btn_cancel.onClick.AddListener (mClickCancelEvent);
		mListView = GetComponentInChildren<SelbenexCachedListView> ();
		mListView.ShouldClampToItem = true;
	}

	void OnMoveChange(Vector2 arg0)
	{
		RoleSelectCell mCell = mListView.GetCurrentChildByPosY () as RoleSelectCell;
		if (mCell) {
			// SelectRole keeps the last found entry; it stays null if no cell was ever found.
			SelectRole = mCell.mData;
		}
	}

	public void SetOnResultCallback(UnityAction<JsonData> OnResult)
	{
		this.OnResult = OnResult;
	}

	public override void OnViewShown (object data, object result)
	{
		if (data != null) {
			textData = (List<object>)data;
			mListView.InitWith (textData, itemPrefab, false);
			mListView.scrollRect.onValueChanged.AddListener (OnMoveChange);
		}else {
			mClickCancelEvent ();
		}
	}

	void mClickCancelEvent() {
		ViewManager.inst.HideMaskWindow (gameObject, null, Transition.PushOutToBottom, null, false, false);
	}

	void mClickOkEvent() {
		// Reads the current cell again, so a selection exists even if the list was never scrolled.
		OnMoveChange (Vector2.zero);
		OnResult (SelectRole);
		mClickCancelEvent ();
	}
}
