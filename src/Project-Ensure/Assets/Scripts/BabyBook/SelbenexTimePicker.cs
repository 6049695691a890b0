/*
 * Lets the user pick a time of day by dragging on hour and minute labels, starting from midnight
 * today. Drags shift a stored DateTime and refresh both labels. Confirm formats it as HH:mm,
 * passes it to any callback set through SetOnResultCallback, then closes the window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Selbenex
{
    public class SelbenexTimePicker : SelbenexView
    {
        public Text Hours;

        public Text Minutes;

        public Button OutBackBtn;

        public Button EnsureBtn;

        private DateTime Initime;

        private UnityAction<string> OnCurrentTime;

        private string CurrentTime;


        void Awake()
        {
            DateTime time = DateTime.Now;
            // Only HH and mm are ever shown, so dragging past midnight rolls the date but the hour
            // wraps.
            Initime = new DateTime(time.Year, time.Month, time.Day, 0, 0, 0);
        }

        void Start()
        {
            OutBackBtn.onClick.AddListener(CloseMe);

            EnsureBtn.onClick.AddListener(ConfirmClickEvent);

            SelbenexEventListener.Get(Hours.gameObject).onDrag = ScrollTime;

            SelbenexEventListener.Get(Minutes.gameObject).onDrag = ScrollTime;
        }

        public void SetOnResultCallback(UnityAction<string> OnResult)
        {
            OnCurrentTime = OnResult;
        }

        void CloseMe()
        {
            ViewManager.inst.HideMaskWindow(gameObject, null, Transition.PushOutToBottom,
                SelbenexTweenCurves.TweenMethod.easeOutBack);
        }

        void ConfirmClickEvent()
        {
            CurrentTime = Initime.ToString("HH:mm");
            if (OnCurrentTime != null)
            {
                OnCurrentTime(CurrentTime);
            }

            CloseMe();
        }

        void ScrollTime(GameObject go, PointerEventData eventDate)
        {
            // A fractional delta shifts by fractions: a delta of 3 at 0.02 s gives 0.6, so
            // AddHours moves 36 minutes.
            double mDelta = eventDate.delta.y * Time.deltaTime * 10.0f;

            // Both labels refresh in each branch because either step can change the other field.
            if (go.name == "H")
            {
                Initime = Initime.AddHours(mDelta);

                Hours.text = Initime.ToString("HH");

                Minutes.text = Initime.ToString("mm");
            }
            else
            {
                Initime = Initime.AddMinutes(mDelta);

                Minutes.text = Initime.ToString("mm");

                Hours.text = Initime.ToString("HH");
            }
        }
    }
}
