/// <summary>
/// 定位结果回调(RequestPosition调用): 经纬度与省市区
/// </summary>
public interface GetPosition
{
    void GetPosition(string x, string y, string province, string city, string area);
}
