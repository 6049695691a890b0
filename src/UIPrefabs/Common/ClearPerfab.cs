using Selbenex;

/// <summary>
/// 全屏阴影效果
/// </summary>
public class ClearPerfab : SelbenexView {

    public ClearPerfab()
    {

    }
}
