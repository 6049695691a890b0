namespace Selbenex
{
    /// <summary>
    /// 资源包状态: 可用, 需要下载, 需要更新
    /// </summary>
    public enum AssetBundleStatus
    {
        Usable,
        NeedDownload,
        NeedUpdate
    }
}
