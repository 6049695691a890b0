/*
 * Static helpers shared by the app's views: handling of server error statuses, login-state checks,
 * merging login and profile JSON into the shared MireDex.userInfo, PlayerPrefs-backed caching, and
 * assorted UI and date utilities. A login goes through HandlerLoginData, which fills the user
 * object and may show the payment or status-selection windows. It then connects the messaging
 * service, stores the account, sets MireDex.isLogin to 1 and broadcasts bc_login_success.
 * HandleError, JudgeLogin and the two dialog callbacks share the isShowLogin flag, which
 * HandleError checks before opening another re-login dialog. The text-measuring helpers share one
 * lazily loaded font in sFont.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public abstract class RalraRix
{
    /// <summary>
    /// Set once the trial-expired payment window has been shown from HandleError; this file never
    /// resets it, so that window appears at most once per run from that path.
    /// </summary>
    public static bool isShowPayForApp = false;
    /// <summary>
    /// True while a re-login dialog is open; OnclickYes and OnclickNo clear it when the dialog is
    /// answered.
    /// </summary>
    private static bool isShowLogin = false;
    /// <summary>
    /// Holds the overlay created by ShowAlpahWindow; a non-null value makes ShowAlpahWindow return
    /// without creating a second one.
    /// </summary>
    private static GameObject go;
    /// <summary>
    /// Shared by ChangeTextContent and GetStringWidth, which load different font assets; whichever
    /// runs first fills it, and both then measure with that font.
    /// </summary>
    private static Font sFont;
    
    public static void ShowAlpahWindow()
    {
        if (go != null)
        {
            return;
        }
        go = SelbenexUtil.Instantiate("UIPrefabs/Loading/ClearPerfab");
        ViewManager.inst.ShowLoading(go);
    }


    /// <summary>
    /// Does nothing when ShowAlpahWindow has never created the overlay.
    /// </summary>
    public static void HideAlphaWindow()
    {
        if (go == null)
        {
            return;
        }
        ViewManager.inst.HideLoading(go);
    }

    public static bool isiPhoneX()
    {
        // Compares the raw device model identifier against two fixed values; any other model
        // returns false.
        if (SystemInfo.deviceModel.Equals("iPhone10,3") || SystemInfo.deviceModel.Equals("iPhone10,6"))
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Routes a failed request's status: "9008" asks the user to log in again, "9011" shows the
    /// trial-expired payment window, and any other status just shows msg as a toast.
    /// </summary>
    public static void HandleError(string status, string msg)
    {
    if ("9008".Equals(status))
    {
        if (!isShowLogin)
        {
            // The flag makes repeated 9008 errors, for example from several requests failing
            // together, open only one dialog.
            isShowLogin = true;
            // The saved password is removed so the login screen cannot reuse it automatically.
            ClearCacheData("Key_User_Password");
            ViewManager.inst.ShowDialog(msg, OnclickYes, OnclickNo, null, String.Empty);
        }
        //防止登录后弹出保险借口
        MainActivity.NeedInsurance = true;
        // These two assignments run even when the dialog is already open, so every 9008 error
        // marks the session as logged in elsewhere; JudgeLogin reads this value.
        MireDex.isLogin = 9008;
    }
    else if ("9011".Equals(status))
    {
        // needHide suppresses the payment window entirely.
        if (!isShowPayForApp && !MireDex.needHide)
        {
            isShowPayForApp = true;
            string content = "您的免费试用已到期，请订购并激活您的账号，能够继续为您服务是我们的荣幸。";
            ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/PayForApp"), content,
                Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeInBack, false);
        }
    }
    else
    {
        ViewManager.inst.ShowToast(msg);
    }
}
/// <summary>
/// Confirming the re-login dialog opens the login window and clears the flag so a later 9008 error
/// can show the dialog again.
/// </summary>
private static void OnclickYes(object data)
{
    ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/Login/Login"), null,
        Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeInBack, false);
    isShowLogin = false;
}

private static void OnclickNo(object data)
{
    isShowLogin = false;
}

    /// <summary>
    /// 判断是否已登录
    /// </summary>
    /// <param name="mustLogin">是否必须验证登录</param>
    /// <returns>当前是否已登录</returns>
    public static bool JudgeLogin(bool mustLogin = false)
    {
        if (!mustLogin && MireDex.needHide)
        {
            return true;
        }
        if (MireDex.isLogin == 1)
        {
            return true;
        }
        if (MireDex.isLogin == 9008)
        {
            isShowLogin = true;
            ViewManager.inst.ShowDialog("账号已在其他设备登录~", OnclickYes, OnclickNo, null, String.Empty);
            return false;
        }
        ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/Login/Login"), null, Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeInBack, false);
        return false;
    }

    /**
     * 处理登陆成功后的数据
     */
    public static void HandlerLoginData(JsonData loginData, string psw = null)
    {
        // A response without rongcloud_token is rejected before anything is changed.
        if (loginData == null || String.IsNullOrEmpty(loginData.optString("rongcloud_token")))
        {
            Debug.LogError("NullReferenceException:data cannot is null");
            return;
        }

        SelbenexConst.isHintActive = "1";//免责协议确认成功，以后不提示了
        
        MessegeConst.rytoken = loginData.optString("rongcloud_token");

        UserInfo info;
        // An existing user object is updated in place, so values not present in this response keep
        // their earlier contents.
        if (MireDex.userInfo == null)
        {
            info = new UserInfo();
        }
        else
        {
            info = MireDex.userInfo;
        }
 
        // last_kid, userid and token are each set only when their key is present.
        if(loginData.Keys.Contains("last_kid"))//last_kid 是否上传过问卷
        {
            info.setLast_kid((loginData.optString("last_kid")));
        }
        if(loginData.Keys.Contains("userid"))//userid是和用户其他信息级联的父code，缺一不可
        {
            info.setUid(loginData.optString("userid"));
        }
        if(loginData.Keys.Contains("token")) //token是用户登录的校验参数，可缺一不可放入头加入每次交互的请求
        {
            info.setToken(loginData.optString("token"));
        }
        // The profile, the stored userInfo, the messaging connection, the saved account and the
        // logged-in state are all handled only inside this block, so a response without "user"
        // never sets isLogin to 1.
        if (loginData.Keys.Contains("user"))
        {
            JsonData user = loginData["user"];
            info.setNickName(user.optString("nickname"));
            info.setSex(user.optInt("sex"));
            info.setPhone(user.optString("phone"));
            info.setRealName(user.optString("realname"));
            info.setImgurl(user.optString("imgurl"));
            info.setBirthday(user.optString("birth"));
            info.setEmail(user.optString("email"));
            info.setPoints(user.optString("points"));
            info.setGeneral_money(user.optInt("general_money"));
            info.setCrystal_money(user.optInt("crystal_money"));
            // Missing real_money becomes -1 and missing allow_search becomes "1"; the other fields
            // use optString's and optInt's own defaults.
            info.setReal_money(user.optFloat("real_money", -1));
            info.setPeriod(user.optString("period"));
            info.setCycles(user.optString("cycles"));
            info.setHeight(user.optString("height"));
            info.setWeight(user.optString("weight"));
            info.setPregnant_status(user.optString("pregnant_status"));
            info.setDue_date(user.optString("due_date"));
            info.setMember_level(user.optString("member_level"));
            info.setDue_Week(user.optInt("week"));
            info.setDue_Day(user.optInt("day"));
            info.setAge(user.optInt("age"));
            info.setLast_mens(user.optString("last_mens"));
            info.setReg_type(user.optString("reg_type"));
            info.SetActivate(user.optString("is_activate"));
            info.SetNeed_Pay(user.optString("need_pay"));
            // Uses the top-level userid with the profile's need_pay; may open the payment window
            // once per user on this device.
            JudgeNeedPay(loginData.optString("userid"), user.optString("need_pay"));
            info.setCode(user.optString("code"));
            info.setAllow_search(user.optString("allow_search", "1"));
            MireDex.userInfo = info;
            // A failure in the native name/avatar update is swallowed so it cannot stop the login.
            try
            {
                SelbenexNativeManager.inst.UpdateMyNameAndImgFromMobile(user.optString("nickname"),
                    user.optString("imgurl"));
            }
            catch
            {
                
            }

            
            //后台没有用户的身份信息或者孕龄/预产期信息，会提示填写身份信息登记档案
            if (String.IsNullOrEmpty(info.getPregnant_status()))
            {
                // An empty pregnancy status means the profile is incomplete, so the
                // status-selection window is opened on top of whatever follows.
                ViewManager.inst.ShowCanvasWindow(SelbenexUtil.Instantiate("UIPrefabs/New/Common/SelectStatusActivity"),
                    null, Transition.PushInFromBottom, null);
            }

            try
            {
                ConnectRongyun(MessegeConst.rytoken);
            }
            catch (Exception e)
            {
                Debug.LogError("连接融云发送异常 ： " + e.Message);
            }
            // The account and password are saved before isLogin becomes 1 and the broadcast is
            // sent, so bc_login_success listeners already see the logged-in state.
            storeInfo(info, psw);
            MireDex.isLogin = 1;
            Messenger.Broadcast("bc_login_success");
        }
    }

    /// <summary>
    /// 处理用户详情
    /// </summary>
    /// <param name="data"></param>
    public static void HandleUserInfo(JsonData data)
    {
        // Expects MireDex.userInfo to exist already, as after HandlerLoginData; it copies the same
        // profile fields but runs no payment check.
        MireDex.userInfo.setNickName(data.optString("nickname"));
        MireDex.userInfo.setSex(data.optInt("sex"));
        MireDex.userInfo.setPhone(data.optString("phone"));
        MireDex.userInfo.setRealName(data.optString("realname"));
        MireDex.userInfo.setImgurl(data.optString("imgurl"));
        MireDex.userInfo.setBirthday(data.optString("birth"));
        MireDex.userInfo.setEmail(data.optString("email"));
        MireDex.userInfo.setPoints(data.optString("points"));
        MireDex.userInfo.setGeneral_money(data.optInt("general_money"));
        MireDex.userInfo.setCrystal_money(data.optInt("crystal_money"));
        MireDex.userInfo.setReal_money(data.optFloat("real_money", -1));
        MireDex.userInfo.setPeriod(data.optString("period"));
        MireDex.userInfo.setCycles(data.optString("cycles"));
        MireDex.userInfo.setHeight(data.optString("height"));
        MireDex.userInfo.setWeight(data.optString("weight"));
        MireDex.userInfo.setPregnant_status(data.optString("pregnant_status"));
        MireDex.userInfo.setDue_date(data.optString("due_date"));
        MireDex.userInfo.setMember_level(data.optString("member_level"));
        MireDex.userInfo.setDue_Week(data.optInt("week"));
        MireDex.userInfo.setDue_Day(data.optInt("day"));
        MireDex.userInfo.setAge(data.optInt("age"));
        MireDex.userInfo.setLast_mens(data.optString("last_mens"));
        MireDex.userInfo.setReg_type(data.optString("reg_type"));
        MireDex.userInfo.SetActivate(data.optString("is_activate"));
        MireDex.userInfo.SetNeed_Pay(data.optString("need_pay"));
        MireDex.userInfo.setCode(data.optString("code"));
        MireDex.userInfo.setAllow_search(data.optString("allow_search", "1"));
        try
        {
            SelbenexNativeManager.inst.UpdateMyNameAndImgFromMobile(data.optString("nickname"), data.optString("imgurl"));
        }
        catch
        {
        }
    }

    /// <summary>
    /// The payment window opens only when need_pay is "1" and PlayerPrefs has no key named after
    /// the user id; storing userid → "1" afterwards means each user sees it once on this device.
    /// Empty inputs do nothing.
    /// </summary>
    private static void JudgeNeedPay(string userid, string need_pay)
    {
        if (String.IsNullOrEmpty(userid) || String.IsNullOrEmpty(need_pay))
        {
            return;
        }
        //需要激活
        if ("1".Equals(need_pay) && !PlayerPrefs.HasKey(userid))
        {
            string content = "您的免费试用已到期，请订购并激活您的账号，能够继续为您服务是我们的荣幸。";
            ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/PayForApp"), content,Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeInBack, false);
            StorageCacheData(userid, need_pay);
        }
    }

    /// <summary>
    /// 存储登录信息
    /// </summary>
    /// <param name="info"></param>
    private static void storeInfo(UserInfo info, string psw)
    {
        // The phone number is the preferred account name; the user code is the fallback.
        string account;
        if (!String.IsNullOrEmpty(info.getPhone()))
        {
            account = info.getPhone();
        }
        else
        {
            account = info.getCode();
        }

        if (!account.Equals(GetCacheData("Key_User_Account")))
        {
            SelbenexUtil.Log("存储账号了===========================" + account);
            StorageCacheData("Key_User_Account", account);
        }

        // StorageCacheData ignores a null or empty psw, so a login without a password leaves the
        // earlier saved password in place.
        StorageCacheData("Key_User_Password", psw);
    }

    //连接融云
    private static void ConnectRongyun(string rytoken)
    {
        // Only the parameter is checked; the connection call then reads MessegeConst.rytoken,
        // which HandlerLoginData set to the same value just before.
        if (String.IsNullOrEmpty(rytoken))
        {
            Debug.LogError("NullPointException:链接融云的Token为空");
            return;
        }
        MessageUtil.inst.ConnectRongyun(MessegeConst.rytoken);
        MessageUtil.inst.ListenerRongYunConnectState();
    }

    //存储字符串
    public static void StorageCacheData(string key, string value)
    {
        // Empty keys or values are skipped, so an empty string can never be stored; use
        // ClearCacheData to remove a value.
        if (String.IsNullOrEmpty(key) || String.IsNullOrEmpty(value))
        {
            return;
        }
        PlayerPrefs.SetString(key, value);
    }

    //消除记录
    public static void ClearCacheData(string key)
    {
        if (String.IsNullOrEmpty(key))
        {
            return;
        }
        PlayerPrefs.DeleteKey(key);
    }

    //获取存储的字符串
    public static string GetCacheData(string key)
    {
        // Both an empty key and a missing entry give null, each logging an error.
        if (String.IsNullOrEmpty(key))
        {
            Debug.LogError("NullPointException:key can not be null");
            return null;
        }
        if (!PlayerPrefs.HasKey(key))
        {
            SelbenexUtil.LogError("GetCacheData Key找不到对应的值  " + key);
            return null;
        }
        string value = PlayerPrefs.GetString(key);
        return value;
    }

    //读取本地头像
    public static Sprite CreateSp(Texture2D texture, float width = 0, float height = 0)
    {
        // Zero means "use the texture's own size"; the sprite always covers the full texture with
        // its pivot at the bottom-left and 1 pixel per unit.
        if (width == 0)
        {
            width = texture.width;
        }

        if (height == 0)
        {
            height = texture.height;
        }
        //把Texture转为Sprite
        Sprite sp = Sprite.Create(texture,
            new Rect(0, 0, texture.width, texture.height), Vector2.zero
            , 1f);
        return sp;
    }

    public static bool JudgePhoneNumber(string phone)
    {
        // The pattern needs a leading 1, then 3-8, then nine digits (at least 11 characters), and
        // the length check allows at most 11. Only an 11-character string passes, e.g.
        // "13812345678".
        Regex rx = new Regex("^[1]+[3-8]+\\d{9}");
        if (!rx.IsMatch(phone) || phone.Length > 11)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Has to be started with StartCoroutine on a MonoBehaviour; the action runs after delaySeconds
    /// of scaled game time.
    /// </summary>
    public static IEnumerator DelayToInvokeDo(Action action, float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        action();
    }

    /// <summary>
    /// 判断选择的预产期或者经期是否正确
    /// </summary>
    /// <param name="endTime"></param>
    /// <param name="type">1.预产期    2.经期</param>
    /// <returns></returns>
    public static bool isRightOfDueDate(long endTime, int type = 1)
    {
        long currentTime = SelbenexTimeManager.getLongFromDateTime(DateTime.Now);
        // 259 days in milliseconds; valid dates lie between now and now + 259 days inclusive.
        long baozhname = currentTime + 259L * 24L * 3600L * 1000L;
        string baozhName = SelbenexTimeManager.getYMDStrFromLong(baozhname);
        // Both types accept the same window; type only changes which hint toast is shown on
        // failure.
        if (endTime >= currentTime && endTime <= baozhname)
        {
            return true;
        }
        if (type == 2)
        {
            // The hint range for type 2 runs from 279 days ago to 21 days ago.
            long jingqitime = currentTime - 21L * 24L * 3600L * 1000L;
            string jingqiName = SelbenexTimeManager.getYMDStrFromLong(jingqitime);
            long baozhtime = currentTime - 279L * 24L * 3600L * 1000L;
            string baozhName2 = SelbenexTimeManager.getYMDStrFromLong(baozhtime);
            ViewManager.inst.ShowToast("合理的经期应该是" + baozhName2 + "到" + jingqiName);
        }
        else
        {
            ViewManager.inst.ShowToast("抱歉！合理的预产期应该在今天到" + baozhName + "之间~");
        }
        return false;
    }

    /// <summary>
    /// 根据末次月经计算预产期，并且以string返回年月日
    /// </summary>
    /// <param name="y"></param>
    /// <param name="m"></param>
    /// <param name="d"></param>
    /// <returns></returns>
    public static string getCurrentCalculateDate(string y, string m, string d)
    {
        // Adds 9 months and 7 days, treating every month as 30 days. Example: month 5, day 28 →
        // day 35 → day 5 and month 15 → month 3 of the next year, giving "YYYY-03-05". Non-numeric
        // input makes Int32.Parse throw.
        int year = Int32.Parse(y);
        int month = Int32.Parse(m) + 9;
        int day = Int32.Parse(d) + 7;
        if (day > 30)
        {
            day = day - 30;
            month = month + 1;
        }
        if (month > 12)
        {
            month = month - 12;
            year = year + 1;
        }
        // February is corrected afterwards: in a non-leap year day 29 or 30 becomes March 1 or 2;
        // in a leap year only day 30 moves to March 1.
        if (month == 2)
        {
            if (IsLeapYear(year))
            {
                if (day == 30)
                {
                    day = 1;
                    month = 3;
                }
            }
            else
            {
                if (day > 28)
                {
                    day = day - 28;
                    month = 3;
                }
            }
        }
        return year + "-" + month.ToString().PadLeft(2, '0') + "-" + day.ToString().PadLeft(2, '0');
    }

    /// <summary>
    /// 判断是否是闰年
    /// </summary>
    /// <param name="year"></param>
    /// <returns></returns>
    public static bool IsLeapYear(int year)
    {
        // Divisible by 4 but not by 100, or divisible by 400; a year divisible by 100 but not 400
        // is not a leap year.
        return (year % 4 == 0 && year % 100 != 0) || (year % 400 == 0);
    }

    /// <summary>
    /// 显示未读数量
    /// </summary>
    /// <param name="tv_unread_num"></param>
    /// <param name="iv_unreadNumb_bg"></param>
    /// <param name="UnreadMessageCount"></param>
    public static void ShowUnReadCount(Text tv_unread_num, Image iv_unreadNumb_bg, int UnreadMessageCount)
    {
        // Zero or negative counts hide the badge; 1–98 show "+n" and 99 or more show "99+".
        if (UnreadMessageCount < 1)
        {
            iv_unreadNumb_bg.gameObject.SetActive(false);
            return;
        }
        else
        {
            iv_unreadNumb_bg.gameObject.SetActive(true);
            if (UnreadMessageCount > 0 && UnreadMessageCount <= 9)
            {
                tv_unread_num.text = "+" + UnreadMessageCount.ToString();
            }
            else if (UnreadMessageCount > 9 && UnreadMessageCount < 99)
            {
                tv_unread_num.text = "+" + UnreadMessageCount.ToString();
            }
            else
            {
                tv_unread_num.text = "99+";
            }
            // The badge background is widened to fit the text plus 12 units of padding.
            iv_unreadNumb_bg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, tv_unread_num.preferredWidth + 12);
        }
    }

    /// <summary>
    /// 判断Text中文本的多少，并且设置text的最终显示，最多只显示两行
    /// </summary>
    /// <param name="textStr"></param>
    /// <param name="text"></param>
    /// <param name="LineNumber">指定显示的最大文本的行数</param>
    /// <returns></returns>
    public static bool ChangeTextContent(string textStr, Text text, int LineNumber)
    {
        // When the text fits the rect's height it is left whole and false is returned; only
        // overflowing text is measured and cut.
        text.text = textStr;
        float renderContentHeight = text.preferredHeight;
        float width = text.rectTransform.rect.width;
        float height = text.rectTransform.rect.height;
        if (renderContentHeight <= height)
        {
            //文本只需要显示一行
            text.text = textStr;
            return false;
        }
        if (sFont == null)
        {
            sFont = Resources.Load<Font>("Font/font");
        }
        sFont.RequestCharactersInTexture(textStr, text.fontSize, FontStyle.Normal);
        CharacterInfo characterInfo;
        float tempwidth = 0; int z = 0;
        // Adds character advances until they exceed the rect width times LineNumber. Example:
        // width 100, LineNumber 2, each advance 20: the total passes 200 at i = 10, so z = 10 and
        // the first 9 characters plus "..." are kept.
        for (int i = 0; i < textStr.Length; i++)
        {
            sFont.GetCharacterInfo(textStr[i], out characterInfo, text.fontSize);
            tempwidth += characterInfo.advance;
            if (tempwidth > width * LineNumber)
            {
                z = i;
                break;
            }
        }
        // If no character overflowed, or the first one did, z - 1 is negative and the text stays
        // untruncated with a false result.
        if (z - 1 >= 0)
        {
            string tempB = textStr.Remove(z - 1);
            string tempa = tempB + "...";
            text.text = tempa;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取文本的长度
    /// </summary>
    /// <param name="textStr"></param>
    /// <param name="fontSize"></param>
    /// <param name="fs"></param>
    /// <returns></returns>
    public static float GetStringWidth(string textStr, int fontSize, FontStyle fs)
    {
        // Returns the sum of character advances at the given size and style, with no wrapping or
        // kerning.
        if (sFont == null)
        {
            sFont = Resources.Load<Font>("Font/dongqing");
        }
        sFont.RequestCharactersInTexture(textStr, fontSize, fs);
        float width = 0;
        CharacterInfo characterInfo;
        for (int i = 0; i < textStr.Length; i++)
        {
            char c = textStr[i];
            sFont.GetCharacterInfo(c, out characterInfo, fontSize);
            width += characterInfo.advance;
        }
        return width;
    }

    /// <summary>
    /// 设置textsize字体大小的
    /// </summary>
    /// <param name="tv"></param>
    public static void setTextSize(Text tv)
    {
        if("1".Equals(SelbenexConst.textSizeTYpe)) //小
        {
            // Scales the current size, so each call compounds: size 30 becomes 21 with type "1"
            // and 39 with type "3"; type "2" and unknown values leave it unchanged.
            tv.fontSize = (int)(tv.fontSize * 0.7f);
        }
        else if ("2".Equals(SelbenexConst.textSizeTYpe)) //中
        {
            tv.fontSize = tv.fontSize;
        }
        else if ("3".Equals(SelbenexConst.textSizeTYpe)) //大
        {
            tv.fontSize = (int)(tv.fontSize * 1.3f);
        }
    }

    /// <summary>
    /// 统一返回在线客服显示的String
    /// </summary>
    /// <returns></returns>
    public static string getUserNameByCustomerService()
    {
        string serice_name;
        // A logged-in user is named by nickname, else "匿名" plus phone, else "匿名" plus code, else
        // "匿名" alone; guests are "游客".
        if(MireDex.isLogin == 1)//已经登录
        {
          if (!String.IsNullOrEmpty(MireDex.userInfo.getNickName())) 
          {
              serice_name = MireDex.userInfo.getNickName();
          } 
          else if (!String.IsNullOrEmpty(MireDex.userInfo.getPhone())) 
          {
              serice_name = "匿名" + MireDex.userInfo.getPhone();
          } 
          else if (!String.IsNullOrEmpty(MireDex.userInfo.getCode())) 
          {
              serice_name = "匿名" + MireDex.userInfo.getCode();
          }
          else
          {
              serice_name ="匿名";
          }
        }
        else
        {
            serice_name = "游客";
        }
        return serice_name;
    }

    /// <summary>
    /// 全局的Titile的改变
    /// </summary>
    /// <param name="status"></param>
    public static void ChangeTitle(BackButStatus status)
    {
        Messenger.Broadcast<BackButStatus>("ChangeBackButStatus", status);
    }

    /// <summary>
    /// 由ButShape变化Relase的形状
    /// </summary>
    /// <param name="shape"></param>
    public static void ChangeTitleWithButShape(ButShape shape)
    {
        // ButXXXClickHide produces the same status as ButXXX; shapes without a case broadcast
        // nothing.
        switch (shape)
        {
            case ButShape.ButHide:
                ChangeTitle(BackButStatus.Hide);
                break;
            case ButShape.ButDot:
                ChangeTitle(BackButStatus.ShowIsDot);
                break;
            case ButShape.ButXXX:
                ChangeTitle(BackButStatus.ShowIsXXX);
                break;
            case ButShape.ButOOO:
                ChangeTitle(BackButStatus.ShowIsOOO);
                break;
            case ButShape.ButHome:
                ChangeTitle(BackButStatus.showIsHome);
                break;
            case ButShape.ButXXXClickHide:
                ChangeTitle(BackButStatus.ShowIsXXX);
                break;
        };
    }

    /// <summary>
    /// 跳转的付款界面
    /// </summary>
    public static void ShowPayView()
    {
            string content = "为您服务是我们的荣幸！尚未获取激活码请点击“去订购”，已拥有激活码请点击“已有激活码”进行激活。";
            ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/PayForApp"),content,
                Transition.PushInFromTop, SelbenexTweenCurves.TweenMethod.easeInBack, false);
    }

    /// <summary>
    /// 返回到主页面
    /// </summary>
    public static void BackToMainUi()
    {
        // Hides every view above index 0, from the top down, so only the bottom view of the stack
        // stays; stacks with fewer than two views are left alone.
        List<SelbenexView> list = ViewManager.inst.mViewStack;
        SelbenexUtil.Log("list ======= "+list.Count);
        if (list == null || list.Count < 2)
        {
            return;
        }
        for (int i = list.Count - 1; i > 0; i--)
        {
            if (list[i] != null)
            {
                ViewManager.inst.HideWindow(list[i].gameObject, null, Transition.PushOutToBottom, null, true, true);
            }
        }
        ChangeTitle(BackButStatus.ShowIsDot);
    }

    /// <summary>
    /// 获取用户状态
    /// </summary>
    /// <returns></returns>
    public static string GetUserStatus()
    {
        // JudgeLogin may open the login window or dialog as a side effect when the user is not
        // logged in.
        if (RalraRix.JudgeLogin(false))
        {
            return MireDex.userInfo.getPregnant_status();
        }
        else
        {
            return GetDefaultUserStatus();
        }
    }

    /// <summary>
    /// 获取默认的选择个人状态
    /// </summary>
    /// <returns></returns>
    public static string GetDefaultUserStatus()
    {
        // Null when no default status has been cached.
        return RalraRix.GetCacheData("user_status_default");
    }

    /// <summary>
    /// 获取是免责弹窗是否需要显示
    /// 返回true 不显示
    /// 返回 false  显示
    /// </summary>
    /// <returns></returns>
    public static bool GetIsHint()
    {
        SelbenexUtil.Log("version ====== " + Application.version);
        // Returns true whenever the cached version differs from the running app version, including
        // when nothing has been cached yet.
        if (!Application.version.Equals(GetCacheData("key_get_is_hint")))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
