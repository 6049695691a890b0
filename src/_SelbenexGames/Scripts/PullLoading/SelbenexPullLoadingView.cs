/*
 * Base for pull-to-refresh views that react to each list status change.
 */
namespace Selbenex
{
    /// <summary>
    /// 拉刷新设置脚本
    /// </summary>
    public abstract class SelbenexPullLoadingView : SelbenexView
    {
        public abstract void OnNewStatus(ListViewStatus status);
    }
}
