namespace Selbenex
{
    /// <summary>
    /// 长按回调(LDInputField长按时调用, 用于粘贴激活码)
    /// </summary>
    public interface ISelbenexLongPressListener
    {
        void LongPress();
    }
}
