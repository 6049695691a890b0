/*
 * Collects mother, newborn and contact details in a form, checks each field when editing ends and
 * checks them all again on submit, then posts them in one request. Nationality and birth date come
 * from native pickers: each call returns an operation id, the handler is registered under it, and
 * the handler unregisters itself after its one reply. Toggle pairs and groups write coded strings
 * into private fields that are read only when the request is built. After a successful post, the
 * returned object_id goes to a newly shown upload window and this window closes.
 */
using System;
using LitJson;
using Selbenex;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class ThroughBaseInfo : SelbenexView, ISelbenexHttpReciever
{
	public InputField mMomName;
	public InputField mIdCardNum;
	public InputField mMomAge;
	public InputField mBornWeight;
	public Button mNational;
	public Text mNationalText;
	public InputField mYunWeek;
	public InputField mYunDay;
	public Button mBirthDate;
	public Text mBirthDateText;
	public Toggle mToggleMan;
	public Toggle mToggleWoMan;
	public Toggle mToggleShun;
	public Toggle mToggleNan;
	public Toggle mToggleZao;
	public Toggle mTogglePou;

	public Toggle mToggleBuYes;
	public Toggle mToggleBuNo;
	public Toggle mToggleMomYes;
	public Toggle mToggleMomNo;
	public Toggle mToggleYunYes;
	public Toggle mToggleYunNo;

	public InputField mContactPeople;
	public InputField mContactPhone;
	public InputField mContactAddress;

	public Button btn_complete;
	public Button btn_back;
	public Button btn_home;

	/// <summary>
	/// Filled only by SelectTimeHandler and sent as "birth"; while empty, submit stops at the
	/// birth-date check.
	/// </summary>
	private string birthDate;//出生日期
	/// <summary>
	/// Defaults match ChooseWoMan, ChooseShun and the three "No" handlers, so these codes are sent
	/// if the user never touches those toggles.
	/// </summary>
	private string sexStr = "2";
	private string wayStr = "1";
	/// <summary>
	/// Copy of the picked nation label; the submit check reads this field, not the Text, so it
	/// stays null until a picker reply succeeds.
	/// </summary>
	private string national;
	private string buStr = "0";
	private string muStr = "0";
	private string yunStr = "0";
	private string SelectYunWeekAndYunDayId;
	/// <summary>
	/// Shared by every post from this view; its callbacks arrive in the OnRequest methods below
	/// because of SetReciever in Awake.
	/// </summary>
	private SelbenexHttpRequest _request;
	void Awake()
	{
		_request = gameObject.AddComponent<SelbenexHttpRequest>();
		_request.SetReciever(this);
		// These end-of-edit checks only show a toast at once; nothing is blocked until
		// mClickCompleteEvent runs the same checks again.
		mMomName.onEndEdit.AddListener(MomNamecheckout);
		mIdCardNum.onEndEdit.AddListener(IDcheckout);
		mMomAge.onEndEdit.AddListener(MomAgeCheckOut);
		mBornWeight.onEndEdit.AddListener(BornWeightCheckOut);
		mContactPhone.onEndEdit.AddListener(ContactPhoneCheckOut);
		mContactPeople.onEndEdit.AddListener(ContactPeopleCheckout);
		mContactAddress.onEndEdit.AddListener(ContactAddressCheckOut);


		mNational.onClick.AddListener(ChooseNational);
		mBirthDate.onClick.AddListener(ChooseBirthDate);

		mToggleMan.onValueChanged.AddListener(ChooseMan);
		mToggleWoMan.onValueChanged.AddListener(ChooseWoMan);
		mToggleShun.onValueChanged.AddListener(ChooseShun);
		mToggleNan.onValueChanged.AddListener(ChooseNan);
		mToggleZao.onValueChanged.AddListener(ChooseZao);
		mTogglePou.onValueChanged.AddListener(ChoosePou);
		mToggleBuYes.onValueChanged.AddListener(ChooseBuYes);
		mToggleBuNo.onValueChanged.AddListener(ChooseBuNo);
		mToggleMomYes.onValueChanged.AddListener(ChooseMomYes);
		mToggleMomNo.onValueChanged.AddListener(ChooseMomNo);
		mToggleYunYes.onValueChanged.AddListener(ChooseYunYes);
		mToggleYunNo.onValueChanged.AddListener(ChooseYunNo);
		btn_complete.onClick.AddListener(mClickCompleteEvent);
		btn_back.onClick.AddListener(mClickBackEvent);
		btn_home.onClick.AddListener(mClickHomeEvent);
	}
	private string mChooseNationalId;

	#region 选择民族

	void ChooseNational()
	{
		// The returned id keys the callback, and the handler needs the same id to unregister, so
		// it is kept in a field.
		mChooseNationalId = SelbenexNativeManager.inst.ChooseNational();
		SelbenexNativeManager.inst.RegisterOperationCallback(mChooseNationalId, ChooseNationalIdHandler);
	}
	void ChooseNationalIdHandler(string result, string resultData)
	{
		// "0" is the only result that updates the label; any other result leaves it unchanged but
		// still unregisters.
		if ("0".Equals(result))
		{
			JsonData data = JsonMapper.ToObject(resultData);
			Debug.Log("选择的民族为~~~" + resultData);
			mNationalText.text = data.optString("nation");
			national = mNationalText.text;

		}
		SelbenexNativeManager.inst.UnregisterOperationCallback(mChooseNationalId, ChooseNationalIdHandler);
	}
	#endregion



	#region 孕妈选择出生日期
	string SelectTimeFromMobileId;
	void ChooseBirthDate()
	{
		// The date picker opens only when JudgeLogin(false) returns true; otherwise the click does
		// nothing here.
		if (RalraRix.JudgeLogin(false))
		{
			SelectTimeFromMobileId = SelbenexNativeManager.inst.SelectTimeFromMobile(0);
			SelbenexNativeManager.inst.RegisterOperationCallback(SelectTimeFromMobileId, SelectTimeHandler);
		}
	}
	void SelectTimeHandler(string result, string resultData)
	{

		if ("0".Equals(result))
		{
			Debug.Log("选择的时间为~~~" + resultData);
			JsonData data = JsonMapper.ToObject(resultData);
			// Reads the "Time" key of the reply JSON and shows it exactly as received.
			birthDate = data.optString("Time");
			mBirthDateText.text = birthDate;
		}
		SelbenexNativeManager.inst.UnregisterOperationCallback(SelectTimeFromMobileId, SelectTimeHandler);
	}
	#endregion
	#region 孕妈选择性别
	/// <summary>
	/// Only the switch-on event writes. The off event of the toggle being left is ignored, so the
	/// toggle most recently turned on decides the code.
	/// </summary>
	void ChooseMan(bool isOn)
	{
		if (isOn)
		{
			sexStr = "1";
		}
	}
	void ChooseWoMan(bool isOn)
	{
		if (isOn)
		{
			sexStr = "2";
		}
	}
	#endregion
	#region 孕妈选择分娩方式
	/// <summary>
	/// Delivery way codes: Shun 1, Nan 2, Zao 3, Pou 4. They are sent as "delivery_type".
	/// </summary>
	void ChooseShun(bool isOn)
	{
		if (isOn)
		{
			wayStr = "1";
		}
	}
	void ChooseNan(bool isOn)
	{
		if (isOn)
		{
			wayStr = "2";
		}
	}
	void ChooseZao(bool isOn)
	{
		if (isOn)
		{
			wayStr = "3";
		}
	}
	void ChoosePou(bool isOn)
	{
		if (isOn)
		{
			wayStr = "4";
		}
	}
	#endregion
	#region 孕妈选择智力障碍
	/// <summary>
	/// buStr is sent as "disease1": 1 for yes, 0 for no.
	/// </summary>
	void ChooseBuYes(bool isOn)
	{
		if (isOn)
		{
			buStr = "1";
		}
	}
	void ChooseBuNo(bool isOn)
	{
		if (isOn)
		{
			buStr = "0";
		}
	}
	#endregion
	#region 孕妈选择母亲健康状态
	/// <summary>
	/// muStr is sent as "disease2", using the same 1/0 coding.
	/// </summary>
	void ChooseMomYes(bool isOn)
	{
		if (isOn)
		{
			muStr = "1";

		}
	}
	void ChooseMomNo(bool isOn)
	{
		if (isOn)
		{
			muStr = "0";
		}
	}
	#endregion
	#region 孕妈选择孕期健康状态
	/// <summary>
	/// yunStr is sent as "disease3", using the same 1/0 coding.
	/// </summary>
	void ChooseYunYes(bool isOn)
	{
		if (isOn)
		{
			yunStr = "1";
		}
	}
	void ChooseYunNo(bool isOn)
	{
		if (isOn)
		{
			yunStr = "0";
		}
	}
	#endregion
	#region 孕妈基本信息校验

	void MomNamecheckout(string id)
	{
		checkIsNull(id, "请填写孕妈姓名~");
	}
	void ContactPeopleCheckout(string id)
	{
		checkIsNull(id, "请填写联系人姓名~");
	}
	void ContactAddressCheckOut(string id)
	{
		checkIsNull(id, "请填写联系人地址~");
	}
	/// <summary>
	/// Null or empty fails and shows the given toast; a string of only spaces passes.
	/// </summary>
	bool checkIsNull(string id, string message)
	{
		if (string.IsNullOrEmpty(id))
		{
			ViewManager.inst.ShowToast(message);
			return false;
		}
		return true;
	}
	void IDcheckout(string id)
	{
		checkIDCard(id);
	}
	/// <summary>
	/// Length 18 uses the 18-character rule; every other length, empty included, goes to the
	/// 15-character check.
	/// </summary>
	bool checkIDCard(string id)
	{
		bool isTureOrFalse;
		if (id.Length == 18)
			isTureOrFalse = SelbenexUtil.IsIDCard18(id);
		else
			isTureOrFalse = SelbenexUtil.IsIDCard15(id);
		if (!isTureOrFalse)
		{
			ViewManager.inst.ShowToast("请填写正确的身份证号码!");
		}
		return isTureOrFalse;
	}
	void MomAgeCheckOut(string str)
	{
		checkMomAge(str);
	}
	/// <summary>
	/// Accepts 1 to 199: "35" passes, while "0" and "200" both show the age toast and return false.
	/// </summary>
	bool checkMomAge(string str)
	{
		if (string.IsNullOrEmpty(str))
		{
			ViewManager.inst.ShowToast("请填入合理的年龄!");
			return false;
		}
		int age = int.Parse(str);
		if (age > 0 && age < 200)
		{
			return true;
		}
		else
		{
			ViewManager.inst.ShowToast("请填入合理的年龄!");
			return false;
		}
	}
	void BornWeightCheckOut(string str)
	{
		checkBornWeight(str);
	}
	/// <summary>
	/// Accepts 1 to 9999: "3200" passes, while "0" and "10000" show the weight toast.
	/// </summary>
	bool checkBornWeight(string str)
	{
		if (string.IsNullOrEmpty(str))
		{
			ViewManager.inst.ShowToast("请填入合理的新生儿体重!");
			return false;
		}
		int weight = int.Parse(str);
		if (weight > 0 && weight < 10000)
		{
			return true;
		}
		else
		{
			ViewManager.inst.ShowToast("请填入合理的新生儿体重!");
			return false;
		}
	}
	void ContactPhoneCheckOut(string phonenum)
	{
		checkContactPhone(phonenum);
	}
	bool checkContactPhone(string str)
	{
		bool isTureOrFalse = false;
		isTureOrFalse = SelbenexUtil.IsPhoneNum(str);
		if (!isTureOrFalse)
		{
			ViewManager.inst.ShowToast("请输入正确的手机号");
		}

		return isTureOrFalse;
	}
	#endregion

	#region 点击返回按钮
	void mClickBackEvent()
	{
		ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToBottom);
	}
	#endregion
	#region  点击返回首页
	void mClickHomeEvent()
	{
		RalraRix.BackToMainUi();
	}
	#endregion

	#region 点击下一步按钮
	/// <summary>
	/// The &amp;&amp; chain short-circuits, so only the first failing check shows its toast, in the
	/// order written. The login check runs last, so it is asked only once every field is valid.
	/// </summary>
	void mClickCompleteEvent()
	{
		if (checkIsNull(mMomName.text, "请填写孕妈姓名~")
			&& checkIDCard(mIdCardNum.text)
			&& checkMomAge(mMomAge.text)
			&& checkBornWeight(mBornWeight.text)
			&& checkIsNull(national, "请选择民族~")
			&& checkIsNull(mYunWeek.text, "请选择孕周~")
			&& checkIsNull(mYunDay.text, "请选择孕日~")
			&& checkIsNull(birthDate, "请选择宝宝出生日期~")
			&& checkIsNull(mContactPeople.text, "请填写联系人姓名~")
			&& checkContactPhone(mContactPhone.text)
			&& checkIsNull(mContactAddress.text, "请填写联系人地址~")
			&& RalraRix.JudgeLogin(false)
		)
		{
			RequstAddInsurance();
		}
	
	}
	#endregion


	#region 申请医疗直通车
	/// <summary>
	/// Every value is sent as a string and is read at send time, so edits made after the
	/// end-of-edit checks are what get posted.
	/// </summary>
	private void RequstAddInsurance()
	{
		JsonData data = new JsonData();
		data["userid"] = MireDex.userInfo.getUid();
		data["token"] = MireDex.userInfo.getToken();
		data["name"] = mMomName.text;
		data["id_number"] = mIdCardNum.text;
		data["age"] = mMomAge.text;
		data["nation"] = national;
		data["week"] = mYunWeek.text;
		data["day"] = mYunDay.text;
		data["birth"] = birthDate;
		data["sex"] = sexStr;
		data["weight"] = mBornWeight.text;
		data["delivery_type"] = wayStr;
		data["disease1"] = buStr;
		data["disease2"] = muStr;
		data["disease3"] = yunStr;
		data["contact_person"] = mContactPeople.text;
		data["contact_phone"] = mContactPhone.text;
		data["contact_address"] = mContactAddress.text;
		_request.RequestUrlByPost("/webservice/addMedicalChannel", data, "1");
	}
	#endregion
	#region 网络请求回调

	public void OnRequestError(String url, String status, String msg)
	{
		RalraRix.HandleError(status, msg);
	}
	/// <summary>
	/// Both request paths share the same callbacks, so the URL decides what to do; other URLs are
	/// ignored.
	/// </summary>
	public void OnRequestSuccess(String url, JsonData data)
	{
		if (url.Equals("/webservice/addMedicalChannel"))
		{
			if (data != null)
			{
				Debug.LogError("医疗直通车申请  " + data.ToJson());

				// The prefab path names the upload step's view.
				GameObject ins = SelbenexUtil.Instantiate("UIPrefabs/New/MedicalThrough/ThroughUploadData");

				// object_id is passed as the show data; ThroughUploadData.OnViewShown keeps it as
				// objectId for the upload and the later submit.
				ViewManager.inst.ShowWindow(ins, data.optString("object_id"), Transition.PushInFromBottom);

				// The next window is shown before this one is hidden.
				ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToBottom);

			}
			else
			{
				// A success callback with no data is treated as a failure; the form stays open so
				// it can be sent again.
				ViewManager.inst.ShowToast("很不好意思，网络出错了");
			}
		}
	}
	public void OnRequestStart(string url)
	{
		// ShowLoading here and HideLoading in OnRequestEnd keep the overlay up for the whole
		// request.
		ViewManager.inst.ShowLoading();
	}

	public void OnRequestEnd(string url)
	{
		ViewManager.inst.HideLoading();
	}
	#endregion
}
