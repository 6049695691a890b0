/*
 * Loads a baby model prefab from Resources at runtime, shows it through this object's RawImage
 * once it exists, and lets horizontal drags spin it around its Y axis. Awake hides the image,
 * Start picks the prefab path, and the load coroutine assigns babyInstance and babyTransform;
 * methods that reach into babyTransform depend on that coroutine having finished. The spawned
 * model is a separate root object, so this component shows, hides and destroys it explicitly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Selbenex;
using DG.Tweening;

/// <summary>
/// 第一个版本只需要展示模型
/// 第二个版本需要添加一些可互动的信息
/// </summary>
public class LDBaby : SelbenexMonobehaviour, IDragHandler
{
    public string BabyPrefabName;
    public Transform naizui;
    public Transform naiping;
    [HideInInspector]
    public GameObject babyInstance;
    [HideInInspector]
    public Transform babyTransform;
    /// <summary>
    /// The model's starting local rotation, recorded after load as the target for BabyRotateBack.
    /// </summary>
    [HideInInspector]
    public Vector3 rawEulerAngles;
    public bool isMain = false;

    /// <summary>
    /// Handle of a rotation coroutine; OnDrag stops it so that a drag overrides any rotate-back in
    /// progress.
    /// </summary>
    private Coroutine mCoroutine;

    private Coroutine mAnimationCoroutine;
    private RawImage BabyRenderTexture;
    private bool isRotate=true;
    private bool isVisual = true;


    void Awake()
    {
        BabyRenderTexture = GetComponent<RawImage>();
        // Fully transparent until the model is loaded, so the RawImage shows nothing before then.
        BabyRenderTexture.color = new Color(1, 1, 1, 0);
    }

    void Start()
    {
        string path = "MHuDongBaby/Prefabs/" + BabyPrefabName;
        // With BabyPrefabName "X" the path is "MHuDongBaby/Prefabs/X"; only the exact name
        // DevelopMainBaby takes the other route.
        if (BabyPrefabName == "DevelopMainBaby")
        {
            InstanMainBaby(path);
        }
        else
        {
            StartCoroutine(LoadInteractiveBaby(path));
        }
    }


    /// <summary>
    /// 实例化主界面宝宝模型
    /// </summary>
    private void InstanMainBaby(string path)
    {
    }


    private IEnumerator LoadInteractiveBaby(string path)
    {
        ResourceRequest rr = Resources.LoadAsync(path);
        // Polls the request at each frame end rather than yielding the request itself; one more
        // frame passes before and after Instantiate.
        while (!rr.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();

        // The cast throws if the loaded asset isn't a GameObject. Instantiate without a parent
        // makes a root object, which is why OnDestroy removes it separately.
        babyInstance = Instantiate((GameObject)rr.asset);
        yield return new WaitForEndOfFrame();

        // Requires a child named Baby directly under the prefab root; rotation, visibility and the
        // naizui and naiping lookups all work on it.
        babyTransform = babyInstance.transform.Find("Baby");
        rawEulerAngles = babyTransform.localRotation.eulerAngles;
        BabyRenderTexture.color = Color.white;
        RalraRix.HideAlphaWindow();
    }
    /// <summary>
    /// 将其他界面的宝宝设置显示隐藏
    /// </summary>
    /// <param name="isVisual"></param>
    public void setBabyIsVisual(bool isVisual)
    {
        this.isVisual = isVisual;
        // Before the load finishes, only the flag is stored.
        if (babyTransform != null)
        {
            babyTransform.gameObject.SetActive(isVisual);
        }
    }
    /// <summary>
    /// 设置是否可以拖拽
    /// </summary>
    /// <param name="isRotate"></param>
    public void SetIsRotate(bool isRotate)
    {
        this.isRotate = isRotate;
    }
    /// <summary>
    /// 开发的动画切换显示模型
    /// </summary>
    /// <param name="naizui_status"></param>
    /// <param name="naiping_status"></param>
    public void SetModelIsShow(bool naizui_status = false,bool naiping_status = false) {
        // Looks the children up again on each call, replacing any Inspector-assigned references;
        // it needs the model loaded and children named naizui1 and naiping1. SetActive runs only
        // when the state changes.
        naizui = babyTransform.Find("naizui1");
        naiping = babyTransform.Find("naiping1");
        if (naizui.gameObject.activeSelf != naizui_status)
        {
            naizui.gameObject.SetActive(naizui_status);
        }
        if (naiping.gameObject.activeSelf != naiping_status)
        {
            naiping.gameObject.SetActive(naiping_status);
        }
    }
    /// <summary>
    /// 拖拽实现旋转
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        if (isRotate == false) {
            return;
        }
        if (mCoroutine != null)
        {
            StopCoroutine(mCoroutine);
            mCoroutine = null;
        }
        if (isMain)
        { 
            // On the main screen yaw is held near 175 to 200 degrees: a leftward drag (negative
            // delta) raises localEulerAngles.y only while it is at most 200, and a rightward drag
            // lowers it only while it is at least 175. One step can overshoot: from 198, a
            // 30-pixel left drag gives 208, and further left drags then stop.
            if (eventData.delta.x < 0)
            {
                if (babyTransform.localEulerAngles.y <= 200)
                {
                    babyTransform.Rotate(new Vector3(0, -eventData.delta.x / 3, 0), Space.Self);
                }
            }
            else
            {
                if (babyTransform.localEulerAngles.y >= 175)
                {
                    babyTransform.Rotate(new Vector3(0, -eventData.delta.x / 3, 0), Space.Self);
                }
            }
        }
        else {
            // Elsewhere rotation is unbounded, one degree per three pixels.
            babyTransform.Rotate(new Vector3(0, -eventData.delta.x / 3, 0), Space.Self);
        }
    }


    private IEnumerator BabyRotateBack(Vector3 rawEulerAngles)
    {
        Vector3 current = babyTransform.localRotation.eulerAngles;
        float timer = 0;
        // Interpolates each Euler component over 10 seconds of frame time; after 5 seconds the
        // rotation is halfway from where it started to rawEulerAngles.
        float maxTime = 10f;
        while (timer < maxTime)
        {
            Vector3 v = Vector3.Lerp(current, rawEulerAngles, timer / maxTime);
            babyTransform.transform.localRotation = Quaternion.Euler(v);
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    private void OnDestroy()
    {
        if (babyInstance != null)
        {
            Destroy(babyInstance);
        }
    }

    private void Disposs()
    {
        babyTransform = null;
        babyInstance = null;
        naizui = null;
        naiping = null;
    }

    /// <summary>
    /// 作为菜单打开窗口被显示时
    /// </summary>
    public void onShow()
    {
        // Toggles the whole instance, unlike setBabyIsVisual, which toggles only the Baby child.
        if (babyInstance)
        {
            babyInstance.SetActive(true);
        }
    }

    /// <summary>
    /// 窗口被关闭隐藏时
    /// </summary>
    public void onHide()
    {
        if (babyInstance)
        {
            babyInstance.SetActive(false);
        }
    }


    private void PlayNormalReverse()
    {
    }

    private void PlayIdleReverse()
    {
    }


   
}
