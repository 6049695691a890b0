/*
 * Drives a single speech bubble for the baby. Say queues a text with an optional click callback,
 * and HandleMessage shows the head of the queue with a pop-in tween. A click plays a shrink tween
 * whose end runs ClickedEvent, which hides the bubble, fires the callback and shows the next
 * queued message. Awake hides the bubble and builds two in-memory pools from the same 34 strings:
 * one of plain text, and one of JsonData items that add an isHappy flag. The other public methods
 * pick random entries from those pools, from the static system list or from the public cry list,
 * returning null when a system or cry list is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using Selbenex;
using LitJson;

public class BabyMessage : SelbenexMonobehaviour {
    [HideInInspector]
	public static List<JsonData> mSystemMessageContent = new List<JsonData>();//系统消息


    private Text text;
    private Button button;

	/// <summary>
	/// One queued bubble: the text to show, plus the callback that ClickedEvent invokes with data
	/// after the bubble closes; the callback may be null.
	/// </summary>
	private class Message{
		public string str;
		public UnityAction<object> callback;
		public object data;

		public Message(string str, UnityAction<object> callback, object data){
			this.str = str;
			this.callback = callback;
			this.data = data;
		}

	}

	/// <summary>
	/// The message now on screen, null until the first HandleMessage; Say and ClickedEvent both
	/// remove it from the queue by reference.
	/// </summary>
	private Message currentMessage;
	/// <summary>
	/// Pending messages in arrival order; index 0 is the one HandleMessage displays.
	/// </summary>
	private List<Message> mMessageQueue = new List<Message>();
	/// <summary>
	/// The 34 texts filled by InitListMessageContent; initListBabyMessageContent reads them by
	/// index.
	/// </summary>
	private List<string> mCkeckMessageContent = new List<string>();
	/// <summary>
	/// JsonData items with content and isHappy keys, one for each text in mCkeckMessageContent, in
	/// the same order.
	/// </summary>
	private List<JsonData> BabyMessageContent = new List<JsonData>();
	/// <summary>
	/// One generator reused by every random picker in this class.
	/// </summary>
	private System.Random rm = new System.Random();
    /// <summary>
    /// Pool read by mRandomCrySysTemMessageContent; this class only reads it.
    /// </summary>
    public List<JsonData> mBabyCryMessageContent = new List<JsonData>();




    private void Awake(){
		text = GetComponentInChildren<Text>();
		button = GetComponent<Button>();
		// Starts hidden, so the bubble stays invisible until the first Say shows it.
		gameObject.SetActive(false);
		// The text list must be built first, because initListBabyMessageContent indexes entries 0
		// to 33 of it and would throw ArgumentOutOfRangeException on an empty list.
		InitListMessageContent();
		initListBabyMessageContent();
	}
    //宝宝消息队列
    public bool isMove = true;

    /// <summary>
    /// Appends the new message and then drops the one on screen, so a new Say replaces the shown
    /// bubble instead of waiting behind it. Example: with a shown, Say(b) makes the queue [a, b],
    /// removing a leaves [b], and b is shown at once without a's callback running. On the first
    /// call currentMessage is null and the Remove finds nothing.
    /// </summary>
    public void Say(string something, UnityAction<object> onClickedText = null, object data = null) {
        // While isMove is false, new messages are dropped and the current bubble and queue are
        // left as they are.
        if (!isMove)
            return;
        mMessageQueue.Add(new Message(something, onClickedText, data));
        mMessageQueue.Remove(currentMessage);
        HandleMessage();
	}

	/// <summary>
	/// Shows mMessageQueue[0] without taking it out; it stays queued until ClickedEvent or the next
	/// Say removes it. On an empty queue nothing changes and the bubble stays as it was.
	/// </summary>
	private void HandleMessage(){
		if(mMessageQueue.Count == 0)
            return;
        currentMessage = mMessageQueue[0];
		if(!gameObject.activeSelf){
			gameObject.SetActive(true);
		}
		text.text = currentMessage.str;
		// Clearing first keeps exactly one CloseBabyMessage handler on the button, however many
		// messages have been shown.
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(CloseBabyMessage);
        // Pop-in: scale grows from zero to one on an easeOutBack curve while alpha fades from 0 to
        // 1.
        SelbenexTweener.BeginScaleTween(gameObject, Vector3.zero, Vector3.one, null, 0.25f, false, 0, SelbenexTweenCurves.TweenMethod.easeOutBack);
        SelbenexTweener.BeginAlphaTween(gameObject, 0, 1, null, 0.2f, false, 0, null);
    }

    /// <summary>
    /// Runs on click and reverses the pop-in with an easeInBack shrink. ClickedEvent is the
    /// shrink's completion callback, so the message callback and the next message wait until the
    /// shrink ends; the alpha fade has no callback.
    /// </summary>
    private void CloseBabyMessage() {
        SelbenexTweener.BeginScaleTween(gameObject, Vector3.one, Vector3.zero, ClickedEvent, 0.25f, false, 0, SelbenexTweenCurves.TweenMethod.easeInBack);
        SelbenexTweener.BeginAlphaTween(gameObject, 1, 0, null, 0.2f, false, 0.05f, null);
        
    }

    /// <summary>
    /// Completion of the close tween: hides the bubble, runs the message callback with its data,
    /// then removes the message and shows the next one, if any.
    /// </summary>
    private void ClickedEvent() {
        if (gameObject.activeSelf) {
            gameObject.SetActive(false);
        }
        if (currentMessage.callback != null) {
            currentMessage.callback.Invoke(currentMessage.data);
        }
        mMessageQueue.Remove(currentMessage);
        HandleMessage();
    }

    /// <summary>
    /// Hides the bubble at once, with no tween and no callback; the queue and currentMessage are
    /// kept.
    /// </summary>
    public void mLetGameObjectFalse() {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Pairs each of the 34 texts with an isHappy flag, keeping index order; entries 4, 5, 6, 10,
    /// 18, 20, 31 and 33 are false and the rest are true.
    /// </summary>
    private void initListBabyMessageContent() {
        JsonData memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[0];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[1];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[2];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[3];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[4];
        memsHappyItem["isHappy"] = false;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[5];
        memsHappyItem["isHappy"] = false;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[6];
        memsHappyItem["isHappy"] = false;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[7];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[8];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[9];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[10];
        memsHappyItem["isHappy"] = false;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[11];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[12];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[13];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[14];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[15];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[16];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[17];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[18];
        memsHappyItem["isHappy"] = false;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[19];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[20];
        memsHappyItem["isHappy"] = false;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[21];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[22];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[23];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[24];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[25];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[26];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[27];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[28];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[29];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[30];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[31];
        memsHappyItem["isHappy"] = false;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[32];
        memsHappyItem["isHappy"] = true;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();
        memsHappyItem["content"] = mCkeckMessageContent[33];
        memsHappyItem["isHappy"] = false;
        BabyMessageContent.Add(memsHappyItem);

        memsHappyItem = new JsonData();

    }
    

    /// <summary>
    /// Fills the baby texts in a fixed order; initListBabyMessageContent depends on that order for
    /// its isHappy flags.
    /// </summary>
    private void InitListMessageContent() {
        //初始化一个list
        mCkeckMessageContent.Add("宝宝爱妈妈，妈妈爱宝宝，宝宝真是太高兴了╰(￣▽￣)╮");
        mCkeckMessageContent.Add("宝宝知道妈妈孕育我很辛苦，宝宝爱您");
        mCkeckMessageContent.Add("世上只有妈妈好，妈妈的怀抱最温暖。(*╯3╰)");
        mCkeckMessageContent.Add("妈妈，为了宝宝您一定要吃好、喝好、休息好！嘻嘻");
        mCkeckMessageContent.Add("快想想给宝宝取个什么名字？宝宝好想有个名字");
        mCkeckMessageContent.Add("宝宝好无聊，爸爸妈妈在做什么呢？");
        mCkeckMessageContent.Add("都说母亲生宝宝的时候要忍受12级的疼痛，宝宝心疼您！");
        mCkeckMessageContent.Add("怎么办，宝宝好想早点出生，嘿嘿！");
        mCkeckMessageContent.Add("今天吃什么呢，有没有牛肉，鸡肉，鱼肉，肉！");
        mCkeckMessageContent.Add("你们要每天多来看看宝宝，宝宝可想你了呢！");
        mCkeckMessageContent.Add("爸爸是不是很忙，都不来和宝宝玩，哼！宝宝生气了！");
        mCkeckMessageContent.Add("我想有个家，家里有你们！");
        mCkeckMessageContent.Add("床前明月光，疑是地上霜。嗯~嗯~宝宝忘了！");
        mCkeckMessageContent.Add("我爱我家，我爱你们，么么哒（づ￣3￣）づ╭❤～");
        mCkeckMessageContent.Add("有了宝宝，你们是不是更快乐了呀!");
        mCkeckMessageContent.Add("外面的世界很精彩，外面的世界很无奈。宝宝好想看看");
        mCkeckMessageContent.Add("我猜今天的天是红色的！");
        mCkeckMessageContent.Add("宝宝的衣服好不好看，玩具好不好看~~");
        mCkeckMessageContent.Add("宝宝想要亲亲，想要抱抱。");
        mCkeckMessageContent.Add("带妈妈出门的时候一定要呵护好我和妈妈哟！");
        mCkeckMessageContent.Add("好无聊，好无聊，怎么都没人来看我呢！");
        mCkeckMessageContent.Add("你们继续玩游戏吧，宝宝继续卖萌~");
        mCkeckMessageContent.Add("你只有一分钟的时间，快点说你喜欢我~");
        mCkeckMessageContent.Add("你看到的可能是一个假的本宝宝~");
        mCkeckMessageContent.Add("我好像听到有人说宝宝好美（害羞）");
        mCkeckMessageContent.Add("皮皮虾，我们走~~~");
        mCkeckMessageContent.Add("不要欺负我这种可爱又聪明的宝宝~~~");
        mCkeckMessageContent.Add("哎哟，不错，你很有想法哟~");
        mCkeckMessageContent.Add("碰到邻居的大黑狗，但我把它咬了！厉不厉害");
        mCkeckMessageContent.Add("我想听从前有一只小青蛙的故事");
        mCkeckMessageContent.Add("我今天听见汽车嘟嘟的声音了");
        mCkeckMessageContent.Add("戳，戳，理我一下呀");
        mCkeckMessageContent.Add("今天会下雨么？我想淋淋雨，快点长大！");
        mCkeckMessageContent.Add("你变了，不爱我了~（哭脸）");

    }

    /// <summary>
    /// 获取宝宝的各种小情绪
    /// </summary>
    /// <returns></returns>
    public string mRandomBaByMessageContent() {
        // Picks a random text from mCkeckMessageContent as a bare string, without the isHappy flag
        // that mGetBaByMessageContent returns.
        int v = rm.Next(0, 33);
        return mCkeckMessageContent[v];
    }

    /// <summary>
    /// 获取宝宝的各种小情绪（比较人性化的字）
    /// </summary>
    /// <returns></returns>
    public JsonData mGetBaByMessageContent() {
        // The returned item has the content and isHappy keys set in initListBabyMessageContent.
        int v = rm.Next(0, 33);
        return BabyMessageContent[v];
    }

    /// <summary>
    /// 获取系统消息  ,  type为6是宝宝心情 
    /// </summary>
    /// <returns></returns>
    public JsonData mRandomSysTemMessageContent() {
        // The guard is needed because rm.Next(0, 0) returns 0, and indexing an empty list would
        // throw.
        if (mSystemMessageContent.Count == 0)
            return null;
        // The upper bound is exclusive, so every entry can be picked: with 5 entries, v runs from
        // 0 to 4.
        int v = rm.Next(0, mSystemMessageContent.Count);
        return mSystemMessageContent[v];
    }

    /// <summary>
    /// type为6是宝宝心情，  type为7是宝宝肚子饿的时候
    /// </summary>
    /// <returns></returns>
    public JsonData mRandomCrySysTemMessageContent() {//肚子饿了  type为7 
        // Returns null for an empty cry list instead of indexing it.
        if (mBabyCryMessageContent.Count == 0)
            return null;
        int v = rm.Next(0, mBabyCryMessageContent.Count - 1);
        return mBabyCryMessageContent[v];
    }

    /// <summary>
    /// 获取系统会员的宝宝发育   type为4是宝宝发育 
    /// </summary>
    /// <returns></returns>
    public JsonData mRandomSysTemMessageContentToBaByDecelop() {
        // Returns null at once for an empty list.
        if (mSystemMessageContent.Count == 0)
            return null;
        JsonData mTemp = new JsonData();
        int isFlag = 0;
        // Scans the whole list without breaking, so when several entries have type 4 the last one
        // wins.
        for (int i = 0; i < mSystemMessageContent.Count; i++) {
            JsonData mJsonData = mSystemMessageContent[i];
            if ("4".Equals(mJsonData.optString("type"))) {
                mTemp = mJsonData;
                isFlag = 1;
            }
        }

        // isFlag records whether any match was seen; mTemp alone can't show that, since it starts
        // as a new JsonData.
        if (isFlag == 1)
            return mTemp;

        return null;
    }
}
