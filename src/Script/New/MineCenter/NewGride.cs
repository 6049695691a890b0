/*
 * Lets the user draw a pattern password by dragging across a grid of button images, joining the
 * touched buttons with stretched line images. Each button's GameObject name must parse as an
 * integer from 1 to btns.Length, because the name is stored as a password digit and also used,
 * minus one, as a btns index. Pointer down starts a gesture. Entering a new button appends its
 * name, finishes the previous line and spawns a new open line, and dragging stretches the open
 * line. On drag end, patterns of fewer than six buttons are rejected; otherwise the names are
 * concatenated, handed to the listener and everything turns red.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Selbenex;
using System.Collections.Generic;

public class NewGride : MonoBehaviour
{
    public Image[] btns;
    private bool IsStart;
    private GameObject GoLinePrefab;
    private UnityAction<string> GetPassword;
    private RectTransform mLineRectTranform;
    private List<string> password = new List<string>();
    private List<GridImage> lineRect = new List<GridImage>();
    private Vector3 startPosition;
    private Vector3 endPosition;
    /// <summary>
    /// 外部监听密码按钮的点击事件
    /// </summary>
    /// <param name="cb"></param>
    public void SetOnValueChangedListener(UnityAction<string> cb)
    {
        // Only one listener is kept, and a later call replaces it. It receives the concatenated
        // button names, for example "147852".
        GetPassword = cb;
    }

    private void Awake()
    {
        // The loaded prefab gets a GridImage if it lacks one, so every instantiated line carries
        // the isEnd flag and the imageTrans used while drawing.
        GoLinePrefab = SelbenexUtil.GetPrefab("UIPrefabs/New/MineCenter/LineImage");
        if (GoLinePrefab.GetComponent<GridImage>() == null)
        {
            GoLinePrefab.AddComponent<GridImage>();
        }
    }

    private void Start()
    {
        for (int i = 0; i < btns.Length; i++)
        {
            // Every button gets the same handlers, so a gesture can start on any button and pass
            // over the others.
            SelbenexEventListener.Get(btns[i].gameObject).onDown = whenPointDown;
            SelbenexEventListener.Get(btns[i].gameObject).onEnter = whenPointEnter;
            SelbenexEventListener.Get(btns[i].gameObject).onUp = whenPointUp;
            SelbenexEventListener.Get(btns[i].gameObject).onDrag = GameOnDrag;
            SelbenexEventListener.Get(btns[i].gameObject).onDragEnd = GameOnDragEnd;
        }
    }

    private void whenPointDown(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        IsStart = true;
        // Pressing counts as entering, so the first touched button is recorded at once.
        whenPointEnter(go, eventData);
    }

    private void whenPointEnter(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!IsStart)
        {
            return;
        }
        // Each button can appear in the pattern only once; entering an already selected button is
        // ignored.
        if (password.Contains(go.name))
        {
            return;
        }
        int index = int.Parse(go.name);
        go.GetComponent<Image>().color = Color.green;
        password.Add(go.name);
        // The first button has no earlier line to finish. From the second button on, the last open
        // line is fixed between the previous and current buttons and marked isEnd.
        if (password.Count == 1)
        {
            SelbenexUtil.LogAqua("我应该创建一个Image  线的开始为  " + index);
        }
        else
        {
            SelbenexUtil.LogAqua("我应该结束画线  结束的开始点 " + password[password.Count - 2] + " 结束点 " + password[password.Count - 1] + "并且我应该创建一个Image   线的开始为" + password[password.Count - 1]);
            currentLine(lineRect[lineRect.Count - 1].imageTrans, password[password.Count - 2], password[password.Count - 1]);
            lineRect[lineRect.Count - 1].isEnd = true;
        }
        // Starts the next open line at the current button; index - 1 turns the 1-based name into a
        // btns index.
        DrawLines(index - 1);
    }

    private void whenPointUp(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        IsStart = false;
    }

    private void DrawLines(int btnIndex)
    {
        // Once nine buttons are selected, no new line is created and the open-line reference is
        // cleared, so dragging no longer stretches anything.
        if (password.Count == 9)
        {
            //超过九个点就画不出来线了
            mLineRectTranform = null;
            return;
        }
        GameObject goLine = GameObject.Instantiate(GoLinePrefab) as GameObject;
        GridImage gridImage = goLine.GetComponent<GridImage>();
        SelbenexUtil.AttachToParent(this.gameObject.transform, goLine);
        // The new line is placed at the button's world position, which also becomes the start
        // point that GameOnDrag measures from.
        goLine.transform.position = btns[btnIndex].transform.position;
        mLineRectTranform = goLine.transform as RectTransform;

        startPosition = goLine.transform.position;
        lineRect.Add(gridImage);
    }
    private void GameOnDragEnd(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // A drag that never created a line does nothing.
        if (lineRect.Count == 0)
        {
            return;
        }
        // Patterns shorter than six buttons are wiped with a toast; for example, four buttons
        // clears all lines and restores white buttons.
        if (password.Count < 6)
        {
            ViewManager.inst.ShowToast("您设置的密码长度小于6");
            clearAll();
        }
        else
        {

            string pass = string.Empty;
            foreach (string s in password)
            {
                pass += s;
            }
            if (GetPassword != null)
            {
                GetPassword.Invoke(pass);
            }
            Debug.Log("您设置的密码长度：" + pass.Length);
            ViewManager.inst.ShowToast("您设置的密码是：" + pass);

            letLineChangeRed();
        }
        // Runs on both paths to drop the trailing open line, which was never joined to a second
        // button.
        clearNoFinishLine();
    }

    private void GameOnDrag(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
       
        // Stretches the current open line from its start toward the pointer; this does nothing
        // once the reference is null.
        line(mLineRectTranform, startPosition, eventData.position);
    }

    private void line(RectTransform lineRectTranform, Vector2 startPos, Vector2 endPos)
    {
        if (lineRectTranform == null)
        {
            return;
        }
        // Rotation comes from the angle of the difference vector, and length from its magnitude
        // scaled by 750 / Screen.width. On a 1500-pixel-wide screen, a 200-unit distance gives an
        // x scale of 100.
        Vector3 diff = endPos - startPos;
        lineRectTranform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg);
        float distance = diff.magnitude;
        float scale = distance * 750 / Screen.width;

        lineRectTranform.localScale = new Vector3(scale, 1, 1);
    }

    /// <summary>
    /// Fixes a finished line between two buttons given by their 1-based names, using the same angle
    /// and scale math as line.
    /// </summary>
    private void currentLine(RectTransform lineRectTranform, string startIndex, string endIndex)
    {
        int tempstartIndex = int.Parse(startIndex);
        int tempendIndex = int.Parse(endIndex);

        Vector2 startPos = btns[tempstartIndex - 1].transform.position;
        Vector2 endPos = btns[tempendIndex - 1].transform.position;

        Vector3 diff = endPos - startPos;
        lineRectTranform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg);
        float distance = diff.magnitude;
        float scale = distance * 750 / Screen.width;

        lineRectTranform.localScale = new Vector3(scale, 1, 1);
    }
    //手指抬起是如果是一个未完成的线， 将他清除
    private void clearNoFinishLine()
    {
        // A lone selected button has no finished line, so its name is removed from the password.
        if (password.Count == 1)
        {
            password.RemoveAt(0);
        }
        if (lineRect.Count < 1)
        {
            return;
        }
        // Only an unfinished last line is destroyed; finished lines stay visible.
        if (lineRect[lineRect.Count - 1].isEnd == false)
        {
            GameObject lineObj = lineRect[lineRect.Count - 1].gameObject;
            lineRect.RemoveAt(lineRect.Count - 1);
            SelbenexUtil.Destroy(lineObj);
            mLineRectTranform = null;
        }
    }
    /// <summary>
    /// 清除所有连线并恢复按钮颜色
    /// </summary>
    public void clearAll()
    {
        // Destroys every line and resets each selected button to white before emptying both lists,
        // because the reset reads button indexes from password.
        for (int i = 0; i < lineRect.Count; i++)
        {
            GameObject lineOjb = lineRect[i].gameObject;
            SelbenexUtil.Destroy(lineOjb);
        }

        for (int i = 0; i < password.Count; i++)
        {
            int index = int.Parse(password[i]);
            Image gridImage = btns[index - 1];
            gridImage.color = Color.white;
        }
        password.Clear();
        lineRect.Clear();
        mLineRectTranform = null;
    }
    //	输入完成后，线的颜色变成红色
    public void letLineChangeRed()
    {
        // Colors the lines and selected buttons red but keeps both lists, so the pattern stays
        // until clearAll runs.
        for (int i = 0; i < lineRect.Count; i++)
        {
            GameObject lineOjb = lineRect[i].gameObject;
            Image image = lineOjb.GetComponent<Image>();
            image.color = Color.red;
        }

        for (int i = 0; i < password.Count; i++)
        {
            int index = int.Parse(password[i]);
            Image gridImage = btns[index - 1];
            gridImage.color = Color.red;
        }
    }
}
