/*
 * Button shapes, declared in the same order as BackButStatus's members.
 */
namespace Selbenex
{
    /// <summary>
    /// 标题栏按钮形状, 由RalraRix.ChangeTitleWithButShape转换为BackButStatus
    /// </summary>
    public enum ButShape
    {
        ButHide,
        ButDot,
        ButXXX,
        ButXXXClickHide,
        ButOOO,
        ButHome
    }
}
