/*
 * Drives the 3D fetus model and home-page background for a pregnancy week, swapping prefabs,
 * textures, animation state, pose, position and scale as the week changes. SetWeekTime is the
 * entry point. It normalizes the week and loads the background into MainUI. It then either
 * rebuilds a per-week model for weeks 1–12, or reuses one shared model for weeks 13–40 and
 * restyles it through setRender, the animator, setBabyScale, setBabyAndCordRotation,
 * setBabyPosition and setCordPosition, in that order. mWeek holds the current week for all these
 * helpers and for OnDrag. mLastWeek keeps the previous week, so the scale tween knows whether to
 * grow or shrink.
 */
using UnityEngine;
using DG.Tweening;
using Selbenex;
using UnityEngine.EventSystems;

public class MainBaBy : SelbenexMonobehaviour, IDragHandler
{
    /// <summary>
    /// Instantiated in Awake only when no babyInstance was assigned; SetWeekTime later destroys and
    /// replaces that instance.
    /// </summary>
    public GameObject babyPrefab;
    [HideInInspector]
    public GameObject babyInstance;
    /// <summary>
    /// Child named Baby inside the current model; OnDrag and the pose, position and scale helpers
    /// all act on it.
    /// </summary>
    [HideInInspector]
    public Transform babyTransform;
    /// <summary>
    /// Local rotation of the Baby child, captured right after each rebuild and before
    /// setBabyAndCordRotation overwrites it.
    /// </summary>
    [HideInInspector]
    public Vector3 rawEulerAngles;
    public LDMainUI MainUI;
    /// <summary>
    /// Body textures chosen by setRender from week ranges; Texture25_27 covers weeks 25 to 35, and
    /// Texture36 covers weeks 36 and later.
    /// </summary>
    public Texture Texture13_15;
    public Texture Texture16_18;
    public Texture Texture19_21;
    public Texture Texture22;
    public Texture Texture23;
    public Texture Texture24;
    public Texture Texture25_27;
    public Texture Texture36;

    /// <summary>
    /// Taken from the shared weeks 13–40 model when it is built; SetWeekTime sets its state on
    /// every week in that range.
    /// </summary>
    private Animator animator;

    private int mWeek;
    /// <summary>
    /// Week applied by the previous SetWeekTime call (0 before the first); setBabyScale compares it
    /// with mWeek to choose between growing and shrinking.
    /// </summary>
    private int mLastWeek;
    private int minAngle;
    private int maxAngle;
    private Coroutine mCoroutine;
    /// <summary>
    /// The body renderer and cord transform are looked up by tag across the whole scene when the
    /// shared model is built, then reused until the next rebuild.
    /// </summary>
    private Renderer BodyRender;
    private Transform mUmbilicalCordTrans;
    Texture2D imageTexture;

    void Awake()
    {
        if (!babyInstance)
        {
            babyInstance = GameObject.Instantiate(babyPrefab) as GameObject;
        }
    }

    /// <summary>
    /// The model is a separate object, not parented by this code, so it is destroyed explicitly
    /// along with this component.
    /// </summary>
    void OnDestroy()
    {
        if (babyInstance)
        {
            Destroy(babyInstance);
        }
    }

    public void onShow()
    {
        if (babyInstance)
        {
            babyInstance.SetActive(true);
        }
    }

    public void onHide()
    {
        if (babyInstance)
        {
            babyInstance.SetActive(false);
        }
    }

    public void SetWeekTime(int week)
    {
        // Incoming weeks count from zero. After the increment the value is clamped to 1–40, so -3
        // becomes 1 and 45 becomes 40.
        week++;

        if (week < 1 || week > 40)
        {
            if (week > 40)
            {
                week = 40;
            }
            else
            {
                week = 1;
            }
        }

        // Returns early when the clamped week is already shown, which also avoids restarting the
        // scale tween.
        if (mWeek == week)
        {
            return;
        }

        // Weeks 1–4 collapse to week 1, so they share the Baby/Week1 model, the first background
        // and the free rotation in OnDrag.
        if (week >= 1 && week <= 4)
        {
            week = 1;
        }

        mWeek = week;

        // Runs for every week before the model branch, using the mWeek just stored.
        setBackGroundImage();

        // Each early week has its own prefab, e.g. week 7 loads Baby/Week7. The previous instance,
        // of either kind, is destroyed first.
        if (week >= 1 && week <= 12)
        {
            if (babyInstance)
            {
                Destroy(babyInstance);
            }
            string resource = "Baby/Week" + week;
            babyInstance = SelbenexUtil.Instantiate(resource);
            // Every week prefab must contain a child named Baby, because the next line and all
            // later rotation and placement go through it.
            babyTransform = babyInstance.transform.Find("Baby");
            rawEulerAngles = babyTransform.localRotation.eulerAngles;

        }
        else if (week >= 13 && week <= 40)
        {
            // The shared model is rebuilt only when the current instance exists and is not tagged
            // week13. Moving between weeks 13 and 40 keeps the same instance and only restyles it.
            if (babyInstance && babyInstance.tag != "week13")
            {
                if (babyInstance)
                {
                    Destroy(babyInstance);
                }
                babyInstance = SelbenexUtil.Instantiate("Baby/Week13-40");
                babyTransform = babyInstance.transform.Find("Baby");
                animator = babyTransform.GetComponentInChildren<Animator>();
                // These tag searches return a single active match from the whole scene; if several
                // objects carry the tag, nothing here controls which one is used.
                BodyRender = GameObject.FindGameObjectWithTag("body").GetComponent<Renderer>();
                rawEulerAngles = babyTransform.localRotation.eulerAngles;
                mUmbilicalCordTrans = GameObject.FindGameObjectWithTag("cord").GetComponent<Transform>();
            }
            setRender();
            string str = "week" + week;
            // Jumps straight to the state named after the week, e.g. week18, with no blend time.
            // Status then receives the four-week bucket from AnimationWeek.
            animator.CrossFade(str, 0f);
            animator.SetInteger("Status", AnimationWeek());
            // setBabyScale must run before mLastWeek is updated below, so that it still sees the
            // previous week.
            setBabyScale();
            setBabyAndCordRotation();
            setBabyPosition();
            setCordPosition();
        }
        // Also stored for weeks 1–12, so going from week 12 to 13 counts as moving forward in
        // setBabyScale.
        mLastWeek = week;
    }

    public void OnDrag(PointerEventData eventData)
    {

        // At week 1 any horizontal drag turns the model by a third of the pointer delta, e.g. a
        // 30-pixel drag to the left turns it 10 degrees.
        if (mWeek == 1)
        {
            babyTransform.Rotate(new Vector3(0, -eventData.delta.x / 3, 0), Space.Self);
        }
        else if (mWeek < 29)
        {
            // For the other weeks below 29 the yaw is held between 90 and 110 degrees; from week
            // 29 on, dragging does nothing.
            minAngle = 90;
            maxAngle = 110;
            if (eventData.delta.x < 0)
            {
                if (babyTransform.localEulerAngles.y <= maxAngle)
                {
                    // Near the limit the step becomes a third of the remaining gap. E.g. yaw 100
                    // with delta -12 gives 100+12 ≥ 110, so it turns (110-100)/3 ≈ 3.3 degrees
                    // instead of 4.
                    if (-eventData.delta.x + babyTransform.localEulerAngles.y >= maxAngle)
                    {
                        babyTransform.Rotate(new Vector3(0, (maxAngle - babyTransform.localEulerAngles.y) / 3, 0), Space.Self);
                    }
                    else
                    {
                        babyTransform.Rotate(new Vector3(0, -eventData.delta.x / 3, 0), Space.Self);
                    }
                }
            }
            else if (eventData.delta.x > 0)
            {
                // Mirror case: a right drag lowers the yaw toward 90, and no rotation applies once
                // the yaw is already below 90.
                if (babyTransform.localEulerAngles.y >= minAngle)
                {
                    if (babyTransform.localEulerAngles.y - eventData.delta.x <= minAngle)
                    {
                        babyTransform.Rotate(new Vector3(0, (minAngle - babyTransform.localEulerAngles.y) / 3, 0), Space.Self);
                    }
                    else
                    {
                        babyTransform.Rotate(new Vector3(0, -eventData.delta.x / 3, 0), Space.Self);
                    }
                }
            }
        }
    }

    int AnimationWeek()
    {
        // Groups weeks 13 onward into four-week buckets and returns the first week of each, e.g.
        // week 19 gives 17 and week 40 gives 37; below 13 it returns 0.
        if (mWeek >= 13 && mWeek < 17)
        {
            return 13;
        }
        else if (mWeek >= 17 && mWeek < 21)
        {
            return 17;
        }
        else if (mWeek >= 21 && mWeek < 25)
        {
            return 21;
        }
        else if (mWeek >= 25 && mWeek < 29)
        {
            return 25;
        }
        else if (mWeek >= 29 && mWeek < 33)
        {
            return 29;
        }
        else if (mWeek >= 33 && mWeek < 37)
        {
            return 33;
        }
        else if (mWeek >= 37)
        {
            return 37;
        }
        return 0;
    }

    void setRender()
    {
        // Sets both the main texture and _DetailAlbedoMap on the shared material, so every
        // renderer using that material changes too.
        if (mWeek >= 13 && mWeek <= 15)
        {
            BodyRender.sharedMaterial.mainTexture = Texture13_15;
            BodyRender.sharedMaterial.SetTexture("_DetailAlbedoMap", Texture13_15);
        }
        else if (mWeek >= 16 && mWeek <= 18)
        {
            BodyRender.sharedMaterial.mainTexture = Texture16_18;
            BodyRender.sharedMaterial.SetTexture("_DetailAlbedoMap", Texture16_18);
        }
        else if (mWeek >= 19 && mWeek <= 21)
        {
            BodyRender.sharedMaterial.mainTexture = Texture19_21;
            BodyRender.sharedMaterial.SetTexture("_DetailAlbedoMap", Texture19_21);
        }
        else if (mWeek == 22)
        {
            BodyRender.sharedMaterial.mainTexture = Texture22;
            BodyRender.sharedMaterial.SetTexture("_DetailAlbedoMap", Texture22);
        }
        else if (mWeek == 23)
        {
            BodyRender.sharedMaterial.mainTexture = Texture23;
            BodyRender.sharedMaterial.SetTexture("_DetailAlbedoMap", Texture23);
        }
        else if (mWeek == 24)
        {
            BodyRender.sharedMaterial.mainTexture = Texture24;
            BodyRender.sharedMaterial.SetTexture("_DetailAlbedoMap", Texture24);
        }
        else if (mWeek >= 25 && mWeek <= 35)
        {
            BodyRender.sharedMaterial.mainTexture = Texture25_27;
            BodyRender.sharedMaterial.SetTexture("_DetailAlbedoMap", Texture25_27);
        }
        else if (mWeek >= 36)
        {
            BodyRender.sharedMaterial.mainTexture = Texture36;
            BodyRender.sharedMaterial.SetTexture("_DetailAlbedoMap", Texture36);
        }
    }

    void setBackGroundImage()
    {
        // Four-week buckets map to Baby/Mounth1 through Mounth10, e.g. week 14 loads Mounth4. A
        // missing or non-Texture2D resource sets the background to null.
        if (mWeek >= 1 && mWeek <= 4)
        {
            imageTexture = Resources.Load("Baby/Mounth1") as Texture2D;
        }
        else if (mWeek >= 5 && mWeek <= 8)
        {
            imageTexture = Resources.Load("Baby/Mounth2") as Texture2D;
        }
        else if (mWeek >= 9 && mWeek <= 12)
        {
            imageTexture = Resources.Load("Baby/Mounth3") as Texture2D;
        }
        else if (mWeek >= 13 && mWeek <= 16)
        {
            imageTexture = Resources.Load("Baby/Mounth4") as Texture2D;
        }
        else if (mWeek >= 17 && mWeek <= 20)
        {
            imageTexture = Resources.Load("Baby/Mounth5") as Texture2D;
        }
        else if (mWeek >= 21 && mWeek <= 24)
        {
            imageTexture = Resources.Load("Baby/Mounth6") as Texture2D;
        }
        else if (mWeek >= 25 && mWeek <= 28)
        {
            imageTexture = Resources.Load("Baby/Mounth7") as Texture2D;
        }
        else if (mWeek >= 29 && mWeek <= 32)
        {
            imageTexture = Resources.Load("Baby/Mounth8") as Texture2D;
        }
        else if (mWeek >= 33 && mWeek <= 36)
        {
            imageTexture = Resources.Load("Baby/Mounth9") as Texture2D;
        }
        else if (mWeek >= 37 && mWeek <= 40)
        {
            imageTexture = Resources.Load("Baby/Mounth10") as Texture2D;
        }
        MainUI.mBackImage.texture = imageTexture;
    }

    void setBabyAndCordRotation()
    {
        // Weeks 29–32, 33–36 and 37 onward each get their own body pose but share one cord pose;
        // weeks 13–28 use the final branch for both.
        if (mWeek > 28 && mWeek < 33)
        {
            babyTransform.localRotation = Quaternion.Euler(234.43f, 78.5f, 0.0f);
            mUmbilicalCordTrans.localRotation = Quaternion.Euler(-5.35f, 63.6f, -116.6f);
        }
        else if (mWeek >= 33 && mWeek < 37)
        {
            babyTransform.localRotation = Quaternion.Euler(240f, 103.1f, 0.0f);
            mUmbilicalCordTrans.localRotation = Quaternion.Euler(-5.35f, 63.6f, -116.6f);
        }
        else if (mWeek >= 37)
        {
            babyTransform.localRotation = Quaternion.Euler(222.2f, 90.9f, 0.0f);
            mUmbilicalCordTrans.localRotation = Quaternion.Euler(-5.35f, 63.6f, -116.6f);
        }
        else
        {
            babyTransform.localRotation = Quaternion.Euler(51.5f, 90.0f, 0.0f);
            mUmbilicalCordTrans.localRotation = Quaternion.Euler(-3.9f, 25.32f, -6.9f);
        }
    }

    //设置胎儿位置
    void setBabyPosition()
    {
        // Uses the same four-week buckets as the background, except that the first covers every
        // week up to 16; depth is the same in every bucket.
        if (babyTransform == null)
            return;
        if (mWeek <= 16)
        {
            babyTransform.localPosition = new Vector3(-2.0f, -20.13f, 195.2f);
        }
        else if (mWeek >= 17 && mWeek <= 20)
        {
            babyTransform.localPosition = new Vector3(-1.7f, -20.34f, 195.2f);
        }
        else if (mWeek >= 21 && mWeek <= 24)
        {
            babyTransform.localPosition = new Vector3(-3.3f, -20.5f, 195.2f);
        }
        else if (mWeek >= 25 && mWeek <= 28)
        {
            babyTransform.localPosition = new Vector3(-4.2f, -21.88f, 195.2f);
        }
        else if (mWeek >= 29 && mWeek <= 32)
        {
            babyTransform.localPosition = new Vector3(5.2f, -12.7f, 195.2f);
        }
        else if (mWeek >= 33 && mWeek <= 36)
        {
            babyTransform.localPosition = new Vector3(5.96f, -13.43f, 195.2f);
        }
        else if (mWeek >= 37 && mWeek <= 40)
        {
            babyTransform.localPosition = new Vector3(5.7f, -10.06f, 195.2f);
        }
    }
    //设置脐带位置
    void setCordPosition()
    {
        if (mUmbilicalCordTrans == null)
            return;
        // Same buckets as setBabyPosition, with the cord's own fixed depth.
        if (mWeek <= 16)
        {
            mUmbilicalCordTrans.localPosition = new Vector3(-1.8f, -17.25f, 196f);
        }
        else if (mWeek >= 17 && mWeek <= 20)
        {
            mUmbilicalCordTrans.localPosition = new Vector3(-1.1f, -16.3f, 196f);
        }
        else if (mWeek >= 21 && mWeek <= 24)
        {
            mUmbilicalCordTrans.localPosition = new Vector3(-2.7f, -16.31f, 196f);
        }
        else if (mWeek >= 25 && mWeek <= 28)
        {
            mUmbilicalCordTrans.localPosition = new Vector3(-3.6f, -17.47f, 196f);
        }
        else if (mWeek >= 29 && mWeek <= 32)
        {
            mUmbilicalCordTrans.localPosition = new Vector3(-4.17f, -17.3f, 196f);
        }
        else if (mWeek >= 33 && mWeek <= 36)
        {
            mUmbilicalCordTrans.localPosition = new Vector3(-4.3f, -17.9f, 196f);
        }
        else if (mWeek >= 37 && mWeek <= 40)
        {
            mUmbilicalCordTrans.localPosition = new Vector3(-4.62f, -18.51f, 196f);
        }
    }

    //设置大小
    void setBabyScale()
    {

        if (babyTransform == null)
        {
            return;
        }
        //胎儿大小
        if (mWeek >= 13 && mWeek <= 16)
        {
            // Each band tweens over 0.8 seconds from the neighbouring week's size to this week's
            // size. E.g. moving forward to 15 runs from 9+(15-14)*0.5=9.5 up to 10, and moving
            // back to 15 runs from 9+(15-12)*0.5=10.5 down to 10.
            float start;
            float end;
            if (mLastWeek < mWeek)
            {
                start = 9.0f + (mWeek - 14) * 0.5f;
                end = start + 0.5f;
            }
            else
            {
                start = 9.0f + (mWeek - 12) * 0.5f;
                end = start - 0.5f;
            }
            Vector3 startV = new Vector3(start, start, start);
            Vector3 endV = new Vector3(end, end, end);
            SelbenexTweener.BeginScaleTween(babyTransform.gameObject, startV, endV, null, 0.8f, false, 0, SelbenexTweenCurves.TweenMethod.Linear);
            // The cord gets the same scale tween as the body, so the two stay in proportion.
            SelbenexTweener.BeginScaleTween(mUmbilicalCordTrans.gameObject, startV, endV, null, 0.8f, false, 0, SelbenexTweenCurves.TweenMethod.Linear);
        }
        else if (mWeek >= 17 && mWeek <= 20)
        {
            float start;
            float end;
            if (mLastWeek < mWeek)
            {
                start = 11.0f + (mWeek - 17) * 0.5f;
                end = start + 0.5f;
            }
            else
            {
                start = 11.0f + (mWeek - 15) * 0.5f;
                end = start - 0.5f;
            }
            Vector3 startV = new Vector3(start, start, start);
            Vector3 endV = new Vector3(end, end, end);
            SelbenexTweener.BeginScaleTween(babyTransform.gameObject, startV, endV, null, 0.8f, false, 0, SelbenexTweenCurves.TweenMethod.Linear);
            SelbenexTweener.BeginScaleTween(mUmbilicalCordTrans.gameObject, startV, endV, null, 0.8f, false, 0, SelbenexTweenCurves.TweenMethod.Linear);
        }
        else if (mWeek >= 21 && mWeek <= 24)
        {
            float start;
            float end;
            if (mLastWeek < mWeek)
            {
                // This band advances its base by 0.25 per week but tweens by 0.5, e.g. forward to
                // 22 runs 13.25 to 13.75, and back to 22 runs 13.75 to 13.25.
                start = 13.0f + (mWeek - 21) * 0.25f;
                end = start + 0.5f;
            }
            else
            {
                start = 13.0f + (mWeek - 19) * 0.25f;
                end = start - 0.5f;
            }
            Vector3 startV = new Vector3(start, start, start);
            Vector3 endV = new Vector3(end, end, end);
            SelbenexTweener.BeginScaleTween(babyTransform.gameObject, startV, endV, null, 0.8f, false, 0, SelbenexTweenCurves.TweenMethod.Linear);
            SelbenexTweener.BeginScaleTween(mUmbilicalCordTrans.gameObject, startV, endV, null, 0.8f, false, 0, SelbenexTweenCurves.TweenMethod.Linear);
        }
        else if (mWeek >= 25 && mWeek <= 28)
        {
            float start;
            float end;
            if (mLastWeek < mWeek)
            {
                // Steps of 0.8125 here, e.g. forward to 26 runs 14.5625 to 15.375, and back to 26
                // runs 16.1875 to 15.375.
                start = 13.75f + (mWeek - 25) * 0.8125f;
                end = start + 0.8125f;
            }
            else
            {
                start = 13.75f + (mWeek - 23) * 0.8125f;
                end = start - 0.8125f;
            }
            Vector3 startV = new Vector3(start, start, start);
            Vector3 endV = new Vector3(end, end, end);
            SelbenexTweener.BeginScaleTween(babyTransform.gameObject, startV, endV, null, 0.8f, false, 0, SelbenexTweenCurves.TweenMethod.Linear);
            SelbenexTweener.BeginScaleTween(mUmbilicalCordTrans.gameObject, startV, endV, null, 0.8f, false, 0, SelbenexTweenCurves.TweenMethod.Linear);
        }
        else if (mWeek >= 29 && mWeek <= 32)
        {
            float start;
            float end;
            if (mLastWeek < mWeek)
            {
                start = 17.0f + (mWeek - 29) * 0.5f;
                end = start + 0.5f;
            }
            else
            {
                start = 17.0f + (mWeek - 27) * 0.5f;
                end = start - 0.5f;
            }
            Vector3 startV = new Vector3(start, start, start);
            Vector3 endV = new Vector3(end, end, end);
            SelbenexTweener.BeginScaleTween(babyTransform.gameObject, startV, endV, null, 0.8f, false, 0, SelbenexTweenCurves.TweenMethod.Linear);
            SelbenexTweener.BeginScaleTween(mUmbilicalCordTrans.gameObject, startV, endV, null, 0.8f, false, 0, SelbenexTweenCurves.TweenMethod.Linear);
        }
        else if (mWeek >= 33 && mWeek <= 36)
        {
            // From week 33 the size is fixed: 20.8 for weeks 33–36 and 27 for weeks 37–40. Zero
            // duration makes it snap, whatever the direction.
            float start = 20.8f;
            float end = 20.8f;
            Vector3 startV = new Vector3(start, start, start);
            Vector3 endV = new Vector3(end, end, end);
            SelbenexTweener.BeginScaleTween(babyTransform.gameObject, startV, endV, null, 0, false, 0, SelbenexTweenCurves.TweenMethod.Linear);
            SelbenexTweener.BeginScaleTween(mUmbilicalCordTrans.gameObject, startV, endV, null, 0, false, 0, SelbenexTweenCurves.TweenMethod.Linear);
        }
        else if (mWeek >= 37 && mWeek <= 40)
        {
            float start = 27.0f;
            float end = 27.0f;
            Vector3 startV = new Vector3(start, start, start);
            Vector3 endV = new Vector3(end, end, end);
            SelbenexTweener.BeginScaleTween(babyTransform.gameObject, startV, endV, null, 0, false, 0, SelbenexTweenCurves.TweenMethod.Linear);
            SelbenexTweener.BeginScaleTween(mUmbilicalCordTrans.gameObject, startV, endV, null, 0, false, 0, SelbenexTweenCurves.TweenMethod.Linear);
        }
    }
}
