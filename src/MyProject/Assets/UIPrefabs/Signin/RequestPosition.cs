/*
 * Asks the device for its location through the native manager, keeps the returned operation id and
 * registers a callback for it. The callback unregisters itself and shows a toast on any result
 * other than "0". Otherwise it parses the JSON and passes five strings to the receiver.
 */
using UnityEngine;
using Selbenex;
using LitJson;

/// <summary>
/// 向手机请求定位（SelbenexNativeManager.RequestMobileLocation），
/// 手机回调的Data为{longitude, latitude, province, city, area}，再交给GetPosition
/// </summary>
public class RequestPosition : MonoBehaviour
{
    private GetPosition mReceiver;
    private string mOperationId;

    public void setPositionReceiver(GetPosition receiver)
    {
        mReceiver = receiver;
    }

    public void RequestUrlGetPosition()
    {
        mOperationId = SelbenexNativeManager.inst.RequestMobileLocation();
        SelbenexNativeManager.inst.RegisterOperationCallback(mOperationId, OnPositionLoaded);
    }

    void OnDestroy()
    {
        // A request that is still pending is unregistered on destroy, so the callback cannot reach
        // a destroyed object.
        if (mOperationId != null)
        {
            SelbenexNativeManager.inst.UnregisterOperationCallback(mOperationId, OnPositionLoaded);
        }
    }

    void OnPositionLoaded(string result, string resultData)
    {
        // Clearing the id here also stops OnDestroy from unregistering a second time.
        SelbenexNativeManager.inst.UnregisterOperationCallback(mOperationId, OnPositionLoaded);
        mOperationId = null;
        if (!"0".Equals(result))
        {
            ViewManager.inst.ShowToast("定位失败，请检查是否开启了定位权限");
            return;
        }
        JsonData data = JsonMapper.ToObject(resultData);
        // Without a receiver the parsed location is dropped.
        if (mReceiver != null)
        {
            mReceiver.GetPosition(data.optString("longitude"), data.optString("latitude"),
                data.optString("province"), data.optString("city"), data.optString("area"));
        }
    }
}
