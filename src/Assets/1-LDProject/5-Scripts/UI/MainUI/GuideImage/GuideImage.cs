/*
 * Gallery item for the guide screen: its finish button broadcasts the "OnClickFinish" message, and
 * it does nothing on gallery view updates or clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;

public class GuideImage : SelbenexGalleryItem
{
    public Button mFinishBut;

    private void Awake()
    {
        mFinishBut.onClick.AddListener(OnClickFinish);
    }

    public override void OnUpdateView(object data)
    {

    }

    public override void OnClicked(object data)
    {

    }

    private void OnClickFinish()
    {
        Messenger.Broadcast("OnClickFinish");
    }
}
