using Selbenex;

/// <summary>
/// const.
/// </summary>
public abstract class LDConst {
	//用户注册接口
	public const string API_REGISTER = "webservice/register";
	//获取验证码接口
	public const string API_GET_VALI_CODE = "webservice/getVerificationCode";
	//登录接口
	public const string API_LOGIN = "webservice/login";
	//退出登录
	public const string API_LOGOUT = "webservice/logout";
	//创建我的宝宝
	public const string API_CREATE_BABY="/webservice/createChild";
	//查询宝宝列表
	public const string API_GET_BABY_LIST="/webservice/getMyChildren";
	//编辑宝宝
	public const string API_EDIT_BABY="/webservice/editChild";
	//宝宝详情
	public const string API_BABY_DETAIL = "/webservice/getChildById";
	//产检详情接口
	public const string API_PRENATALCHECK = "/webservice/getPrenatalCheckList";
	//健康百科详情
	public const string API_KNOWLEDGE_LIST = "/webservice/getKnowledgeList";
	//修改用户个人信息
	public const string API_EDITOR_USER = "/webservice/editUser";
	//阵痛记录
	public const string API_SAVE_RECORD = "/webservice/addContractionRecord";
	//阵痛查询列表
	public const string API_GET_RECORD_LIST = "/webservice/getContractionList";

	//体重管理 获取体重列表数据
	public const string API_GET_WEIGHT_LIST = "/webservice/getWeightList";
	//添加体重数据
	public const string API_ADD_WEIGHT_RECORD = "/webservice/addWeightRecord";
	//添加宝宝动一动
	public const string API_ADD_FETALMOVE = "/webservice/addFetalmoveRecord";
	//获取宝宝动一动数据  
	public const string API_GET_FETALMOVE = "/webservice/getFetalmoveList";
	//获取宝宝胎教记录列表
	public const string API_GET_MUSIC="/webservice/getFetalRecordList";



	//签到
	/// <summary>
	/// 获取签到列表
	/// </summary>
	public const string GET_SIGNIN_LIST = "/webservice/getSignListByYM";

	/// <summary>
	/// 签到
	/// </summary>
	public const string DO_SIGNIN_ADDR = "/webservice/addSignRecord";


	//宝贝保险信息列表
	public const string GET_MEMBER_INSURANCE = "/webservice/getMemberInsurance";
	//添加宝宝保险信息
	public const string API_ADD_INSURANCE = "/webservice/addMemberInsurance";

	//获取理赔进度
	public const string GET_MEMBER_CLAIM = "/webservice/getMemberClaim";

	//理赔申请
	public const string ADD_MEMBER_CLAIM = "/webservice/addMemberClaim";
}
