/*
 * A text-like field that opens the date picker prefab on click, passing the current year, two
 * years and type 1. It writes the chosen date back through the text property, which keeps the
 * stored value and the label in step.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Selbenex
{
    /// <summary>
    /// 日期输入框：点击时弹出日期选择器（Selbenex/DatePicker），选中的日期以 yyyy-MM-dd 显示在 text 上
    /// </summary>
    public class SelbenexDateInput : SelbenexMonobehaviour, IPointerClickHandler
    {
        public Text mText;

        /// <summary>
        /// Serialized, so a value set in the inspector is what text returns until it is assigned
        /// again.
        /// </summary>
        [SerializeField] private string mValue = "";

        public string text
        {
            get { return mValue; }
            set
            {
                // Null is stored as an empty string, so the getter never returns null.
                mValue = value == null ? "" : value;
                if (mText != null)
                {
                    mText.text = mValue;
                }
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            GameObject go = SelbenexUtil.Instantiate("Selbenex/DatePicker");
            //记录的日期：今年和去年
            JsonData json = new JsonData();
            json["year"] = DateTime.Now.Year;
            json["yearTotal"] = 2;
            json["type"] = 1;
            ViewManager.inst.ShowMaskWindow(go, json, Transition.PushInFromBottom);
            // Each click creates a new picker instance and sets its callback.
            go.GetComponent<SelbenexDatePicker>().SetOnResultCallback(OnDateSelected);
        }

        void OnDateSelected(string year, string month, string day)
        {
            // The picker pads month and day to two digits, so the result has the yyyy-MM-dd shape.
            text = year + "-" + month + "-" + day;
        }
    }
}
