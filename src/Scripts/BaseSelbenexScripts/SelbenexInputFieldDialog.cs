/*
 * Overrides both click handlers to hide through HideInputFieldDialog. Yes sends the input field's
 * text instead of data.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Selbenex
{
    // 带输入框的对话框，由 ViewManager.ShowInputFieldDialog 显示，确定时把输入的文字传给 OnClickYes
    public class SelbenexInputFieldDialog : SelbenexDialog
    {
        public InputField mInputField;
        public Text YesButtonText;
        public Text mPlaceHolderText;

        protected override void OnYesClicked()
        {
            ViewManager.inst.HideInputFieldDialog(gameObject);
            if (OnClickYes != null)
            {
                OnClickYes(mInputField.text);
            }
        }

        /// <summary>
        /// Unlike the base class, OnClickNo is never invoked here; cancelling only hides the
        /// dialog.
        /// </summary>
        protected override void OnNoClicked()
        {
            ViewManager.inst.HideInputFieldDialog(gameObject);
        }
    }
}
