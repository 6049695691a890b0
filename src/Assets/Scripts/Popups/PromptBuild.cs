/*
 * A dismissible popup where the OK button and the background both hide it with a push-out-to-top
 * transition. isPlaying blocks repeat hide calls until a windowHidden message arrives.
 */
using Selbenex;
using UnityEngine.UI;

public class PromptBuild : SelbenexView
{
    public Button bgBtn;
    public Button okBtn;

    private bool isPlaying;

    void Start()
    {
        Messenger.AddListener<SelbenexView, object>("windowHidden", OnWindowHidden);
        okBtn.onClick.AddListener(clickOKBtn);
        bgBtn.onClick.AddListener(clickOKBtn);
    }

    public override void OnViewShown(object data, object result)
    {

    }

    private void clickOKBtn()
    {
        if (!isPlaying)
        {
            isPlaying = true;
            ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToTop, SelbenexTweenCurves.TweenMethod.easeInBack, false);
        }
    }

    private void OnWindowHidden(SelbenexView vc, object result)
    {
        // Handles only the first windowHidden message from any view, since vc is not checked, and
        // then resets isPlaying.
        Messenger.RemoveListener<SelbenexView, object>("windowHidden", OnWindowHidden);
        isPlaying = false;
    }
}
