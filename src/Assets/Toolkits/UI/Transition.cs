/*
 * Names the show and hide animations. Most come in pairs of an in movement and its matching out,
 * with None and Popup standing alone.
 */
namespace Selbenex
{
    /// <summary>
    /// 窗口显示/隐藏的过渡动画
    /// </summary>
    public enum Transition
    {
        None,
        PushInFromBottom,
        PushOutToBottom,
        PushInFromTop,
        PushOutToTop,
        PushInFromRight,
        PushOutToRight,
        PushInFromLeft,
        PushOutToLeft,
        FadeIn,
        FadeOut,
        FadeHalfIn,
        FadeHalfOut,
        Popup
    }
}
