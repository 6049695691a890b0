namespace Selbenex
{
    // 循环列表（SelbenexCachedListView / SelbenexCachedTableView）的子级基类
    public class SelbenexCachedListViewItem : SelbenexMonobehaviour
    {
        //所在的列表，创建子级时由列表设置
        public SelbenexCachedView ViewParent { get; set; }

        //列表显示这个子级时调用：data为index处的数据
        public virtual void UpdateViewWithData(object data, int index)
        {
        }
    }
}
