/*
 * Wires the yes and no buttons once in Start. Each click first asks ViewManager to hide this
 * dialog, then invokes the matching callback with the data field.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Selbenex
{
    // 通用的确定/取消对话框，由 ViewManager.ShowDialog 显示
    public class SelbenexDialog : SelbenexView
    {
        public Text Content;
        public Button mYesBut;
        public Button mNoBut;   //没有取消按钮的对话框(DialogWithoutNo)不设置
        public Text mYesButText;

        /// <summary>
        /// Both callbacks read data at click time, so data and the callbacks may be set any time
        /// before the user clicks.
        /// </summary>
        public Callback<object> OnClickYes;
        public Callback<object> OnClickNo;

        //回调时传回的数据
        public object data;

        protected virtual void Start()
        {
            mYesBut.onClick.AddListener(OnYesClicked);
            // mNoBut may be left unset, so the null check keeps Start from throwing on yes-only
            // dialogs.
            if (mNoBut != null)
            {
                mNoBut.onClick.AddListener(OnNoClicked);
            }
        }

        //设置确定按钮的文字，为空时用默认文字
        public void SetYesButText(string text)
        {
            if (!string.IsNullOrEmpty(text) && mYesButText != null)
            {
                mYesButText.text = text;
            }
        }

        protected virtual void OnYesClicked()
        {
            // The dialog is hidden before the callback runs, so a callback that opens another
            // dialog does so after this one is gone.
            ViewManager.inst.HideDialog(gameObject);
            if (OnClickYes != null)
            {
                OnClickYes(data);
            }
        }

        protected virtual void OnNoClicked()
        {
            ViewManager.inst.HideDialog(gameObject);
            if (OnClickNo != null)
            {
                OnClickNo(data);
            }
        }
    }
}
