/*
 * Marks this object for pooling by returning true from NeedCachedToPool.
 */
using UnityEngine;
using Selbenex;

public class WeekPoolManager : SelbenexMonobehaviour
{

    public override bool NeedCachedToPool {get { return true; }}

}
