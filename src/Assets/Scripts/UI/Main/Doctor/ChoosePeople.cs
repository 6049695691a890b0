/*
 * Lets the user pick recipients from a patient list, type a message and send it to all of them
 * through the native manager. Each patient JsonData passed to OnViewShown gets an "isChoose" flag
 * and is shown by the cached list view using the ChooseUserCell prefab. Cells call AddOrDeleteData
 * when tapped, while the select-all button replaces the whole selection and broadcasts
 * "ChangeIsChoose". Sending joins ids with "~", broadcasts status 0 for them, and the native
 * callback later broadcasts status 1 or 2 on the same event.
 */
using System.Collections.Generic;
using System.Text;
using LitJson;
using Selbenex;
using UnityEngine;
using UnityEngine.UI;

public class ChoosePeople : SelbenexView
{
    public Button mChooseAllBut, mNextStep, btn_send;
    public InputField et_msg;
    public Text mNextText;
    /// <summary>
    /// Loaded once in Awake and passed to every InitWith call so the list view can build rows.
    /// </summary>
    GameObject mChoosePeopleGame;
    SelbenexCachedListView mListView;
    /// <summary>
    /// Flipped at the end of OnClickChooseAllBut; it picks the button's next branch and lets
    /// OnClickNextStep send the full roster.
    /// </summary>
    private bool isAllChoose;

    /// <summary>
    /// Holds the same JsonData objects received in OnViewShown, so "isChoose" values written by
    /// cells or ChangeListData persist when rows are rebuilt.
    /// </summary>
    private List<System.Object> listData = new List<System.Object>();

    /// <summary>
    /// mAddId and mAddName are parallel lists: index i in each describes the same person.
    /// </summary>
    private List<string> mAddId = new List<string>();
    private List<string> mAddName = new List<string>();
    /// <summary>
    /// The full roster in list order, filled by OnViewShown and copied by select-all.
    /// </summary>
    private List<string> mAllId = new List<string>();
    private List<string> mAllName = new List<string>();

    private void Awake()
    {
        mChooseAllBut.onClick.AddListener(OnClickChooseAllBut);
        btn_send.onClick.AddListener(OnClickNextStep);
        mChoosePeopleGame = SelbenexUtil.GetPrefab("UIPrefabs/Main/Doctor/ChooseUserCell");
        mListView = GetComponentInChildren<SelbenexCachedListView>();
        // Stays disabled until mEtChangeEvent sees non-empty text.
        btn_send.enabled = false;
        et_msg.onValueChanged.AddListener(mEtChangeEvent);

        // Registered with the same id and delegate that OnDestroy unregisters, so the pair must
        // stay matched.
        Selbenex.SelbenexNativeManager.inst.RegisterOperationCallback(Selbenex.SelbenexNativeManager.inst.mGroupChatId, SendGroupChatSuccess);
    }

    private void OnDestroy()
    {
        Selbenex.SelbenexNativeManager.inst.UnregisterOperationCallback(Selbenex.SelbenexNativeManager.inst.mGroupChatId, SendGroupChatSuccess);
    }

    /// <summary>
    /// Checking enabled first avoids resetting the colour on every keystroke while text is present.
    /// </summary>
    private void mEtChangeEvent(string str)
    {
        if (str.Length > 0)
        {
            SelbenexUtil.Log("可以输入 ==" + str);
            if (!btn_send.enabled)
            {
                btn_send.enabled = true;
                btn_send.GetComponent<Image>().color = Color.white;
            }
        }
        else
        {
            btn_send.enabled = false;
            btn_send.GetComponent<Image>().color = MessegeConst.COLOR_CANNOT_SEND;
        }
    }

    /// <summary>
    /// resultStatus "0" becomes status 1 and anything else becomes 2. Cells compare the id from the
    /// result JSON with their own after splitting it on '~'.
    /// </summary>
    private void SendGroupChatSuccess(string resultStatus, string result)
    {
        Debug.LogError("SendGroupChatSuccess-------->" + result + "===////===" + resultStatus);
        JsonData groupChatStatus = JsonMapper.ToObject(result);
        if ("0".Equals(resultStatus))
        {
            // 发送成功
            Messenger.Broadcast<string, int>("qunfaxiaoxistatusbianhual", groupChatStatus.optString("id"), 1);
        }
        else
        {
            Messenger.Broadcast<string, int>("qunfaxiaoxistatusbianhual", groupChatStatus.optString("id"), 2);
        }
    }

    /// <summary>
    /// Rows are appended to listData, mAllId and mAllName, which are not cleared here. Null data
    /// leaves the list untouched.
    /// </summary>
    public override void OnViewShown(object data, object result)
    {
        if (data != null)
        {
            JsonData allPatien = (JsonData)data;
            Debug.LogError(allPatien.ToJson());
            for (int i = 0; i < allPatien.Count; i++)
            {
                JsonData onePatien = allPatien[i];
                // Every patient starts unselected, whatever flag the incoming data carried.
                onePatien["isChoose"] = 0;
                listData.Add(onePatien);
                mAllId.Add(onePatien.optString("id"));
                mAllName.Add(onePatien.optString("nickname"));
            }
            mListView.InitWith(listData, mChoosePeopleGame);
        }
    }

    /// <summary>
    /// Toggles membership. For example, with mAddId ["7","9"], tapping "9" removes the name at
    /// index 1 before removing the id, so both lists stay aligned. The label then shows the new
    /// count.
    /// </summary>
    public void AddOrDeleteData(string name, string id)
    {
        if (mAddId.Contains(id))
        {
            mAddName.RemoveAt(mAddId.IndexOf(id));
            mAddId.Remove(id);
        }
        else
        {
            mAddName.Add(name);
            mAddId.Add(id);
        }
        mNextText.text = "下一步(" + mAddName.Count + ")";
    }

    private bool ArrayisContainsValue(string name)
    {
        for (int i = 0; i < mAddName.Count; i++)
        {
            if (mAddName[i].ToString().Equals(name))
            {
                return true;
            }
        }
        return false;
    }

    private void OnClickChooseAllBut()
    {
        if (!isAllChoose)
        {
            // Copies are taken so later toggles through AddOrDeleteData never alter the roster
            // lists.
            mAddId = new List<string>(mAllId);
            mAddName = new List<string>(mAllName);
            mNextText.text = "下一步(" + mAllId.Count + ")";
            ChangeListData(1);
            Messenger.Broadcast<bool>("ChangeIsChoose", true);
            // Rebuilds rows after the flags are rewritten so recycled cells read the new state.
            mListView.InitWith(listData, mChoosePeopleGame);
            mChooseAllBut.GetComponent<Text>().text = "取消全选";
        }
        else
        {
            mAddId = new List<string>();
            mAddName = new List<string>();
            ChangeListData(0);
            Messenger.Broadcast<bool>("ChangeIsChoose", false);
            mListView.InitWith(listData, mChoosePeopleGame);
            mNextText.text = "下一步(" + mAddName.Count + ")";
            mChooseAllBut.GetComponent<Text>().text = "全选";
        }
        // Flipped after the branch runs, so the branch reflects the state before the click.
        isAllChoose = !isAllChoose;
    }

    private void ChangeListData(int value)
    {
        for (int i = 0; i < listData.Count; i++)
        {
            JsonData d = (JsonData)listData[i];
            d["isChoose"] = value;
        }
    }

    private void OnClickNextStep()
    {
        StringBuilder idBuilder = new StringBuilder();
        StringBuilder nameBuilder = new StringBuilder();
        // Sends the selection unless select-all is on and the counts still match. With 5 patients,
        // select all and then untick one: mAddId has 4, which is not 5, so those four are sent.
        if (!isAllChoose || mAddId.Count != mAllId.Count)
        {
            // An empty selection shows a toast and sends nothing.
            if (mAddId.Count < 1)
            {
                ViewManager.inst.ShowToast("请选择群发用户");
                return;
            }
            for (int i = 0; i < mAddId.Count; i++)
            {
                // The separator is appended after every item except the last: ids ["3","8"] give
                // "3~8" and names "A,B".
                if (i == (mAddId.Count - 1))
                {
                    idBuilder.Append(mAddId[i]);
                    nameBuilder.Append(mAddName[i]);
                }
                else
                {
                    idBuilder.Append(mAddId[i] + "~");
                    nameBuilder.Append(mAddName[i] + ",");
                }
            }
        }
        else
        {
            for (int i = 0; i < mAllId.Count; i++)
            {
                if (i == (mAllId.Count - 1))
                {
                    idBuilder.Append(mAllId[i]);
                    nameBuilder.Append(mAllName[i]);
                }
                else
                {
                    idBuilder.Append(mAllId[i] + "~");
                    nameBuilder.Append(mAllName[i] + ",");
                }
            }
        }
        Debug.LogError(idBuilder.ToString());
        Debug.LogError(nameBuilder.ToString());
        // Broadcast before the native call so matching cells show the spinner right away.
        Messenger.Broadcast<string, int>("qunfaxiaoxistatusbianhual", idBuilder.ToString(), 0);

        SelbenexNativeManager.inst.GroupChatFromMobile(idBuilder.ToString(), nameBuilder.ToString(), et_msg.text);

        // Clearing the text fires onValueChanged with an empty string, which disables the send
        // button again.
        et_msg.text = string.Empty;

    }

}
