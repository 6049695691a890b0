/*
 * Each public handler takes a message string and broadcasts a JsonData that holds the text under
 * "content" and a step code under "next". There is one channel per activity: sleep, food or cry.
 * initData builds that payload and, for positive codes, also sets the Animator's "status" integer,
 * so one call both informs listeners and moves the state machine on. Some handlers send fixed text
 * or overwrite "next" after initData, and food_4_end also starts a clip through BaByPlayMusic.
 */
using Selbenex;
using LitJson;
using UnityEngine;

public class BabyAnimationFunction : SelbenexView {
    Animator animator;
    void Awake()
    {
        animator = this.gameObject.GetComponent<Animator>() as Animator;
    }
    public void Sleep_1_start(string msg)
    {
        SelbenexUtil.Log(animator + "============" + msg);
        Messenger.Broadcast<JsonData>("BC_SCENCE_SLEEP_ANIMATION_START_OR_END", initData(msg, 0));
    }
    public void Sleep_1_end(string msg)
    {
        SelbenexUtil.Log("============" + msg);
        Messenger.Broadcast<JsonData>("BC_SCENCE_SLEEP_ANIMATION_START_OR_END", initData(msg, 2));
    }
    
    public void Sleep_3_start(string msg)
    {
        //有另外一份声音，因此选择再此处获取下一条动画帧
        JsonData data = initData(msg, 0);
        // This replaces the string "0" from initData with the number 3. Because 0 is not positive,
        // the Animator status is left unchanged.
        data["next"] = 3;
        Messenger.Broadcast<JsonData>("BC_SCENCE_SLEEP_ANIMATION_START_OR_END", data);

    }
    public void Sleep_3_end(string msg)
    {
        
    }
    public void Sleep_4_start(string msg)
    {
        SelbenexUtil.Log("============" + msg);
        JsonData data = initData(msg, 0);
        data["next"] = 4;
        Messenger.Broadcast<JsonData>("BC_SCENCE_SLEEP_ANIMATION_START_OR_END", data);
    }
    public void Sleep_4_end(string msg)
    {
        SelbenexUtil.Log("============" + msg);
    }

    public void food_3_start(string msg)
    {
        // A negative code is only broadcast; initData does not touch the Animator's status for it.
        Messenger.Broadcast<JsonData>("BC_SCENCE_Food_ANIMATION_START_OR_END", initData(msg,-2));
    }

    public void food_3_end(string msg)
    {
        Messenger.Broadcast<JsonData>("BC_SCENCE_Food_ANIMATION_START_OR_END", initData(msg, 2));
    }

    public void food_4_end(string msg)
    {
        Messenger.Broadcast<JsonData>("BC_SCENCE_Food_ANIMATION_START_OR_END", initData(msg, 2));
        
        BaByPlayMusic.Instance.Play("bu_he_nai_ping");
    }


    public void cry_1_Midden(string msg)
    {
        Messenger.Broadcast<JsonData>("BC_Scene_Cry_Animation_Start_Or_End", initData(msg, -15));
    }
    public void cry_1_end(string msg)
    {
        Messenger.Broadcast<JsonData>("BC_Scene_Cry_Animation_Start_Or_End", initData(msg, 2));
    }
    public void cry_2_Midden(string msg)
    {
        Messenger.Broadcast<JsonData>("BC_Scene_Cry_Animation_Start_Or_End", initData(msg, -25));
    }
    public void cry_4_end(string msg)
    {
        // The incoming msg is ignored and a fixed content string is sent instead; the code 3 also
        // sets status to 3.
        Messenger.Broadcast<JsonData>("BC_Scene_Cry_Animation_Start_Or_End", initData("奶嘴end", 3));
    }

    public void cry_5_end(string msg)
    {
        Messenger.Broadcast<JsonData>("BC_Scene_Cry_Animation_Start_Or_End", initData("奶瓶end", 3));
    }

    public void cry_6_end(string msg)
    {
        Messenger.Broadcast<JsonData>("BC_Scene_Cry_Animation_Start_Or_End", initData(msg, 3));
    }

    public void cry_4_Midden(string msg)
    {
        // Built by hand instead of through initData, so -100 is stored as a number and never
        // reaches the Animator.
        JsonData data = new JsonData();
        data["content"] = "奶嘴start";
        data["next"] = -100;
        Messenger.Broadcast<JsonData>("BC_Scene_Cry_Animation_Start_Or_End", data);
    }
    public void cry_5_start(string msg)
    {
        JsonData data = new JsonData();
        data["content"] = "奶瓶start";
        data["next"] = -100;
        Messenger.Broadcast<JsonData>("BC_Scene_Cry_Animation_Start_Or_End", data);
    }

    public void cry_3_start(string msg)
    {
        JsonData data = new JsonData();
        data["content"] = "开心start";
        data["next"] = -100;
        Messenger.Broadcast<JsonData>("BC_Scene_Cry_Animation_Start_Or_End", data);
    }
    public void TalkEndAndStartHappy(string msg)
    {
        animator.SetInteger("status", 1);
    }

    JsonData initData(string msg, int next)
    {
        JsonData data = new JsonData();
        data["content"] = msg;
        // The code is stored as a string, so 2 becomes "2", while handlers that overwrite it store
        // a number; listeners can receive either form. Only codes above zero, such as 2 or 3, are
        // written to the status parameter.
        data["next"] = next + "";
        if(next > 0)
        {
            this.animator.SetInteger("status", next);
        }
        return data;
    }
}
