/*
 * Keeps a list of views for a ScrollRect and resizes the scroll content after every add or remove.
 * Start caches the ScrollRect's content and viewport rectangles. When no ScrollRect is assigned,
 * Start logs an error and disables the component, returning before either field is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Selbenex
{
    public partial class SelbenexLayout : SelbenexViewContainer
    {
        public ScrollRect mScrollRect;
        public SelbenexLayoutOrientation mOrientation;
        RectTransform mScrollViewport;
        RectTransform mScrollContent;


        // Use this for initialization
        void Start()
        {
            if (mScrollRect == null)
            {
                Debug.LogError("SelbenexVerticalLayout 需要ScrollRect组件");
                this.enabled = false;
                return;
            }
            mScrollContent = mScrollRect.content;
            mScrollViewport = mScrollRect.viewport;

            switch (mOrientation)
            {
                case SelbenexLayoutOrientation.Vertical:
                    break;

                case SelbenexLayoutOrientation.Horizontal:
                    break;  
            }
        }

        public override void AddView(SelbenexView view)
        {
            RectTransform rt = view.GetComponent<RectTransform>();
            
            // The list changes before ResizeContent runs, so the new size counts the added view.
            ViewList.Add(view);
            ResizeContent();
        }

        public override void RemoveView(SelbenexView view)
        {
            ViewList.Remove(view);
            ResizeContent();
        }
    }

}
