//用户类，保存用户信息
using UnityEngine.SceneManagement;
using UnityEngine;
using LitJson;

/// <summary>
/// Holds the user's profile, balances and pregnancy-related fields. Every accessor is a bare get or
/// set with no checks or conversion, so a value reads back exactly as it was stored. Other screens
/// read uid and token from MireDex.userInfo to build their requests.
/// </summary>
public class UserInfo
{
	private string uid;
    private string nickName;
    private string realName;
    private string imgurl;
    private string token;
    private string phone;
    private string birthday;
    /// <summary>
    /// Starts at 0 until setSex is called, and nothing here gives the numbers a meaning.
    /// </summary>
    private int sex = 0;

    //新注册成功时，弹出签到
    private bool isSign;

    //邮箱
    private string email;
    //积分
    private string points;
    /// <summary>
    /// Starts at -1 instead of 0, so getAge returns -1 until setAge is called.
    /// </summary>
    private int  age = -1;

    /// <summary>
    /// Both start as string.Empty instead of null, so their getters never return null before a set.
    /// </summary>
    private string pregnant_status = string.Empty;
    private string reg_type = string.Empty;

    /// <summary>
    /// need_pay starts as "1" and is_activate as "0". Both are kept as strings and are reached only
    /// through SetNeed_Pay, GetNeed_Pat, SetActivate and GetActivate.
    /// </summary>
    private string need_pay = "1";
    private string is_activate = "0";
    //余额
    private int general_money;
    //钻石
    private int crystal_money;
    //现金
    private float real_money;

    /// <summary>
    /// Period, cycle, height, weight, due date and level are all stored as raw strings, and nothing
    /// in this class parses them.
    /// </summary>
    private string period;
    private string cycles;
    //受孕周期
    private string height;
    //身高
    private string weight;
    //体重
    private string due_date;
    //预产期
    private string member_level;
    //用户等级



    //预产期
    private int due_week;
    //周
    private int due_day;
    //天

    //当前宝宝的周数 备孕没有值显示0
    private int baby_week;
    //最后一次的生理期
    private string last_mens; 
   //app显示的用户最后一个宝宝
    private string last_kid;

    //用于接受邀请码
    private string code;

    /// <summary>
    /// Read and written only through setAllow_search and getAllow_search.
    /// </summary>
    private string allow_search;

    public void setAllow_search(string allow_search)
    {
        this.allow_search = allow_search;
    }

    public string getAllow_search()
    {
        return allow_search;
    }

   
    public void setCode(string code)
    {
        this.code = code;
    }

    public string getCode()
    {
        return code;
    }
    public void setLast_kid(string last_kid)
    {
        this.last_kid = last_kid;
    }
    public string getLast_kid()
    {
        return last_kid;
    }


    public void setIsSign(bool isSign)
    {
        this.isSign = isSign;
    }

    public bool getIsSign()
    {
        return isSign;
    }


	public void setUid(string uid){
		this.uid=uid;
	}
	
	public  string getUid(){
		return uid;
	}
    public void setNickName(string nickName)
    {
        this.nickName = nickName;
    }

    public string getNickName()
    {
        return nickName;
    }

    /// <summary>
    /// The token is sent with uid in the request payloads of PersonCollection and YiLiaoDangAn.
    /// </summary>
    public void setToken(string token)
    {
        this.token = token;
    }

    public string getToken()
    {
        return token;
    }

    public void setBirthday(string birthday)
    {
        this.birthday = birthday;
    }

    public string getBirthday()
    {
        return birthday;
    }

    public void setImgurl(string imgurl)
    {
        this.imgurl = imgurl;
    }

    public string getImgurl()
    {
        return imgurl;
    }

    public void setPhone(string phone)
    {
        this.phone = phone;
    }

    public string getPhone()
    {
        return phone;
    }

    public void setAge(int age)
    {
        this.age = age;
    }

    public int getAge()
    {
        return age;
    }

    public void setSex(int sex)
    {
        this.sex = sex;
    }

    public int getSex()
    {
        return sex;
    }
    public void setRealName(string realName)
    {
        this.realName = realName;
    }

    public string getRealName()
    {
        return realName;
    }




    public string getEmail()
    {
        return email;
    }

    public void setEmail(string email)
    {
        this.email = email;
    }

    public string getPoints()
    {
        return points;
    }

    public void setPoints(string points)
    {
        this.points = points;
    }
    //返回余额
    public int getGeneral_money()
    {
        return general_money;
    }
    //设置余额
    public void setGeneral_money(int general_money)
    {
        this.general_money = general_money;
    }
    public int getCrystal_money()
    {
        return crystal_money;
    }
    public void setCrystal_money(int crystal_money)
    {
        this.crystal_money = crystal_money;
    }

    /// <summary>
    /// real_money is a float while general_money and crystal_money are ints. The setters store what
    /// they are given without rounding.
    /// </summary>
    public float getReal_money()
    {
        return real_money;
    }

    public void setReal_money(float real_money)
    {
        this.real_money = real_money;
    }
    public string getPeriod()
    {
        return period;
    }

    public void setPeriod(string period)
    {
        this.period = period;
    }

    public string getCycles()
    {
        return cycles;
    }

    public void setCycles(string cycles)
    {
        this.cycles = cycles;
    }

    public string getHeight()
    {
        return height;
    }

    public void setHeight(string height)
    {
        this.height = height;
    }

    public string getWeight()
    {
        return weight;
    }

    public void setWeight(string weight)
    {
        this.weight = weight;
    }

    public string getPregnant_status()
    {
        return pregnant_status;
    }

    public void setPregnant_status(string pregnant_status)
    {
        this.pregnant_status = pregnant_status;
    }

    public string getDue_date()
    {
        return due_date;
    }

    public void setDue_date(string due_date)
    {
        this.due_date = due_date;
    }

    public string getMember_level()
    {
        return member_level;
    }

    public void setMember_level(string member_level)
    {
        this.member_level = member_level;
    }

    /// <summary>
    /// due_week and due_day are set apart from due_date, and nothing here derives one from the
    /// others. Callers must keep them consistent.
    /// </summary>
    public void setDue_Week(int due_week)
    {
        this.due_week = due_week;
    }

    public int getDue_Week()
    {
        return due_week;
    }

    public void setDue_Day(int due_day)
    {
        this.due_day = due_day;
    }

    public int getDue_Day()
    {
        return due_day;
    }

    /// <summary>
    /// Nothing here updates this value; it stays 0 until setBaby_Week is called.
    /// </summary>
    public void setBaby_Week(int baby_week)
    {
        this.baby_week = baby_week;
    }

    public int getBaby_Week()
    {
        return baby_week;
    }

    public void setLast_mens(string last_mens)
    {
        this.last_mens = last_mens;
    }

    public string getLast_mens()
    {
        return last_mens;
    }

    public void setReg_type(string reg_type)
    {
        this.reg_type = reg_type;
    }

    public string getReg_type()
    {
        return reg_type;
    }

	/// <summary>
	/// These accessors are capitalized, unlike the rest, so callers must use these exact names.
	/// </summary>
	public void SetActivate(string status)
	{
		is_activate = status;
	}

	public string GetActivate()
	{
		return is_activate;
	}

	public void SetNeed_Pay(string status)
	{
		need_pay = status;
	}

	/// <summary>
	/// Returns need_pay under the name GetNeed_Pat.
	/// </summary>
	public string GetNeed_Pat()
	{
		return need_pay;
	}

}
