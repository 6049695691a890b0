/*
 * Keeps the scroll content's height equal to the sum of three minHeights: header, daily block and
 * fixed background. Callers pass the item counts after loading, and the current tab whenever it
 * switches. Each time, the daily block's height is recomputed from its row count and the content
 * is resized.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;

/// <summary>
/// 主界面：头部孕周（HeaderMainUI）、每日必做/每日食谱（BiZuo）和下面固定模块纵向排列，
/// 这里负责按各模块的高度计算内容的总高度
/// </summary>
public class MainActivity : SelbenexView
{
    //头部：收起280，展开周420，展开周和天560（HeaderMainUI动画结束时设置）
    public LayoutElement mHeaderElement;
    //每日必做/每日食谱模块
    public LayoutElement mBiZuoElement;
    //固定模块的背景
    public LayoutElement mFixedModeBgElement;
    //滚动内容
    public RectTransform mContentTransform;

    //必做、食谱每一行的高度（BiZuoCell、RecipesCell）
    private const float CELL_HEIGHT = 123;
    //必做模块标题栏的高度
    private const float BIZUO_TITLE_HEIGHT = 79 + 21;

    private int mBiZuoCount;
    private int mRecipesCount;

    /// <summary>
    /// 是否需要请求保险信息（退出登录或者登录失效后重新置为true，主界面显示时再去请求）
    /// </summary>
    public static bool NeedInsurance
    {
        // Reads and writes NewMain's flag, so both names always share one value.
        get { return NewMain.NeedInsurance; }
        set { NewMain.NeedInsurance = value; }
    }

    void Start()
    {
        // The first layout uses whatever minHeights the elements already have. The daily block
        // gets its computed height only after initBiZuoHeight.
        setContentHeight();
    }

    /// <summary>
    /// 每日必做或每日食谱请求成功后，记下两边的条数并刷新必做模块的高度
    /// </summary>
    public void initBiZuoHeight(int bizuoCount, int recipesCount, bool isBiZuo)
    {
        mBiZuoCount = bizuoCount;
        mRecipesCount = recipesCount;
        UpDateHeight(isBiZuo);
    }

    /// <summary>
    /// 切换必做/食谱时刷新必做模块的高度（必做前面还有两条固定的：出生缺陷防控和孕妈变化）
    /// </summary>
    public void UpDateHeight(bool isBiZuo)
    {
        // Example: 3 to-do items on the to-do tab give 5 rows, so 5*123+100 = 715. Zero to-do
        // items give 0 rows, leaving only the 100-pixel title. Recipes add no extra rows.
        int rows = isBiZuo ? (mBiZuoCount > 0 ? mBiZuoCount + 2 : 0) : mRecipesCount;
        mBiZuoElement.minHeight = rows * CELL_HEIGHT + BIZUO_TITLE_HEIGHT;
        setContentHeight();
    }

    /// <summary>
    /// 设置内容的总高度
    /// </summary>
    public void setContentHeight()
    {
        float mHeight = mHeaderElement.minHeight + mBiZuoElement.minHeight + mFixedModeBgElement.minHeight;
        // The height is applied with the current anchors, so the content grows or shrinks to
        // exactly the three heights added together.
        mContentTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mHeight);
    }
}
