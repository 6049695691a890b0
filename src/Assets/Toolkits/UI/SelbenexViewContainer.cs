/*
 * Base for views that hold child views: it keeps a list of them and a content RectTransform, and
 * its add, remove and clear hooks are empty until a subclass overrides them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Selbenex
{
	public class SelbenexViewContainer : SelbenexView
	{
        private List<SelbenexView> mViewList;

        public List<SelbenexView> ViewList
        {
            get
            {
                // The list is created on first read, so callers never get null.
                if (mViewList == null)
                    mViewList = new List<SelbenexView>();
                return mViewList;
            }
        }

        /// <summary>
        /// 内容结点
        /// </summary>
        protected RectTransform ContentRectTransform { get; set; }

        public virtual void AddView(SelbenexView view) { }

        public virtual void RemoveView(SelbenexView view) { }

        public virtual void RemoveAllViews() { }
	}

}
