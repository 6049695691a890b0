/*
 * An upload receiver gets every ISelbenexHttpReciever callback plus OnProcess for progress.
 */
namespace Selbenex
{
    /// <summary>
    /// 文件上传回调(SelbenexUploadManager调用), 多一个上传进度
    /// </summary>
    public interface ISelbenexHttpUploadReciever : ISelbenexHttpReciever
    {
        void OnProcess(float processValue);
    }
}
