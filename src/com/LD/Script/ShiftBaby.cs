/*
 * Holds one instantiated baby model. Awake spawns babyPrefab, and mSetBaByGameObject swaps in
 * another prefab; each time it locates the child named "Baby" and records its starting local
 * rotation. onShow and onHide toggle the instance, and OnDestroy removes it along with this
 * component.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ShiftBaby : SelbenexMonobehaviour, IDragHandler, IEndDragHandler, IPointerClickHandler
{
    public GameObject babyPrefab;
    public GameObject babyPrefab1;
    public GameObject babyPrefab2;
    [HideInInspector]
    public GameObject babyInstance;
    [HideInInspector]
    public Transform babyTransform;
    [HideInInspector]
    public Vector3 rawEulerAngles;

    private void Awake()
    {
        // A babyInstance already present at Awake is treated as an error and raises
        // UnityException.
        if (!babyInstance)
        {
            babyInstance = Instantiate(babyPrefab);
            // Find returns null if no child is named "Baby", and the next line then throws.
            babyTransform = babyInstance.transform.Find("Baby");
            rawEulerAngles = babyTransform.localRotation.eulerAngles;
        }
        else
        {
            throw new UnityException("初始化baby异常");
        }
    }


    public void mSetBaByGameObject(GameObject game)
    {
        // Destroy takes effect at the end of the frame, so the old and new instances coexist until
        // then.
        Destroy(babyInstance);
        babyInstance = Instantiate(game);
        babyTransform = babyInstance.transform.Find("Baby");
        rawEulerAngles = babyTransform.localRotation.eulerAngles;
        onShow();

    }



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

    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }

}
