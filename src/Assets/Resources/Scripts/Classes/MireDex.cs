using Selbenex;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class MireDex {
	public static  UserInfo userInfo=new UserInfo();
	public static  JsonData SelectBaby=null;
	public static  string familyId=string.Empty;
	public static  string group_id=string.Empty;
	public static bool needHide = false;
	public static List<object> mFamilyRoleData = new List<object> ();
	public static string mVersion;

	/// <summary>
	/// 登录状态
	/// </summary>
	public static int isLogin = 0; 
	/// <summary>
	/// 我的私信未读消息数量 
	/// </summary>
	public static int mMessageUnRead = 0;
	/// <summary>
	/// 系统通知的未读消息数量
	/// </summary>
	public static int mSystemUnRead = 0;
	/// <summary>
	/// 家庭圈未读消息数量
	/// </summary>
	public static int mGroupUnRead = 0;

	/// <summary>
	/// 返回显示我的私信的消息数量，要求是整数且数值的范围是 0--99
	/// </summary>
	/// <returns>The message unread number.</returns>
	public static int returnMessageUnReadNumber() {
		int a = mMessageUnRead;
		if (a >= 99) {
			return 99;
		} else if (a < 0) {
			return 0;
		}
		return a;
	}
	/// <summary>
	/// 返回显示系统通知的消息数量，要求是整数且数值的范围是 0--99
	/// </summary>
	/// <returns>The system unread number.</returns>
	public static int returnSystemUnReadNumber() {
		int a = mSystemUnRead;
		if (a >= 99) {
			return 99;
		} else if (a < 0) {
			return 0;
		}
		return a;
	}
	/// <summary>
	/// 返回整体消息数量，要求是整数且数值的范围是 0--99
	/// </summary>
	/// <returns>The unread number.</returns>
	public static int returnUnReadNumber() {
		int a = mSystemUnRead + mMessageUnRead;
		if (a >= 99) {
			return 99;
		} else if (a < 0) {
			return 0;
		}
		return a;
	}

	public static string mAllDoctorListStr;
	public static string getLocalIsBig() {
		if (needHide) {
			return "1";
		} else {
			return "0";
		}
	}
}
