/*
 * A view whose OnViewUpdate hook logs the passed data as an error unless a subclass overrides it.
 */
using UnityEngine;

namespace Selbenex
{
    public class SelbenexUpdatableView : SelbenexView
    {
        public virtual void OnViewUpdate(object data)
        {
            Debug.LogError("SelbenexUpdatableItem:" + data);
        }
    }
}
