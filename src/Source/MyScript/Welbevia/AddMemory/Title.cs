/*
 * Back button: on Awake, the first Button found on this object or its children hides the parent
 * window.
 */
using Selbenex;
using UnityEngine;
using UnityEngine.UI;

public class Title : SelbenexView
{
    private void Awake()
    {
        var comp = GetComponentInChildren<Button>();       
        comp.onClick.AddListener(back);
    }

    private void back()
    {
        ViewManager.inst.HideWindow(transform.parent.gameObject);
       
    }
}
