/*
 * A gallery page whose update and click overrides do nothing with the data.
 */
using Selbenex;

/// <summary>
/// 我的保险 第2页：理赔服务（说明文字在预制体上，无数据）
/// </summary>
public class MyinsuranceItem1 : SelbenexGalleryItem {

	public override void OnUpdateView (object data)
	{
	}

	public override void OnClicked (object data)
	{
	}
}
