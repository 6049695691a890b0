/// <summary>
/// 音乐下载进度回调(PlayMusicInstance调用)
/// </summary>
public interface MusicDownLoadProgress
{
    void OnProcess(float value);
}
