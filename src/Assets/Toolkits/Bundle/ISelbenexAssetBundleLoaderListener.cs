/*
 * A callback contract for loading an asset bundle: the loaded AssetBundle on success, an error
 * message, or progress updates.
 */
using UnityEngine;

namespace Selbenex
{
    /// <summary>
    /// 资源包加载回调
    /// </summary>
    public interface ISelbenexAssetBundleLoaderListener
    {
        void OnSuccess(AssetBundle bundle);
        void OnError(string error);
        void OnProcess(float progress);
    }
}
