/*
 * Global runtime settings kept as mutable static strings, plus the palette of UI colors grouped by
 * screen. The colors are public static fields that are not readonly, so any code can reassign them
 * for every later reader. The calendar cell status enum used by date grids is nested here too.
 */
using UnityEngine;

namespace Selbenex
{
    /// <summary>
    /// 全局常量与设置
    /// </summary>
    public static class SelbenexConst
    {
        /// <summary>
        /// 字体大小: "1"小 "2"中 "3"大
        /// </summary>
        public static string textSizeTYpe = "2";

        /// <summary>
        /// 免责协议是否已确认: "1"已确认
        /// </summary>
        public static string isHintActive = "0";

        //宝宝列表
        public static Color COLOR_BABY_SELECT_ITEM_BG = new Color32(255, 128, 171, 255);
        /// <summary>
        /// Unselected baby items fall back to plain white, against the pink selected background
        /// above.
        /// </summary>
        public static Color COLOR_BABY_NO_SELECT_ITEM_BG = Color.white;
        public static Color COLOR_BABY_NO_SELECT_NAME_COLOR = new Color32(100, 131, 147, 255);
        /// <summary>
        /// Uses the same RGB (255,128,171) as the selected item background and
        /// COLOR_SELECT_HOME_MANE, so the three change separately if edited.
        /// </summary>
        public static Color COLOR_BABY_GIRL_TEXT_COLOR = new Color32(255, 128, 171, 255);

        //经期日历: 生理期, 安全期, 易孕期, 排卵日, 预测生理期
        public static Color COLOR_CALENDAR_CELL_BG_SLQ = new Color32(255, 110, 150, 255);
        public static Color COLOR_CALENDAR_CELL_BG_AQQ = new Color32(110, 200, 160, 255);
        public static Color COLOR_CALENDAR_CELL_BG_YYQ = new Color32(190, 140, 230, 255);
        public static Color COLOR_CALENDAR_CELL_BG_PLR = new Color32(150, 90, 210, 255);
        /// <summary>
        /// A lighter tint of the period color on the first calendar line, so predicted days read as
        /// a softer version of actual ones.
        /// </summary>
        public static Color COLOR_CALENDAR_CELL_BG_YCSLQ = new Color32(255, 190, 210, 255);

        //好友
        public static Color COLOR_DELETE_FRIEND_TEXT_COLOR = new Color32(254, 100, 100, 255);
        /// <summary>
        /// Same green (145,224,204) as COLORCLAIM_PROGRESS_ALREADY_COLOR and COLOR_AUDIT.
        /// </summary>
        public static Color COLOR_ADD_FRIEND_TEXT_COLOR = new Color32(145, 224, 204, 255);

        //理赔进度(已完成)
        public static Color COLORCLAIM_PROGRESS_ALREADY_COLOR = new Color32(145, 224, 204, 255);

        //家庭名称
        public static Color COLOR_SELECT_HOME_MANE = new Color32(255, 128, 171, 255);
        /// <summary>
        /// Same RGB as COLOR_BABY_NO_SELECT_NAME_COLOR.
        /// </summary>
        public static Color COLOR_NO_SELECT_HOME_MANE = new Color32(100, 131, 147, 255);

        //可提交(按钮高亮)
        public static Color COLOR_AUDIT = new Color32(145, 224, 204, 255);

        /// <summary>
        /// 日历格子的状态: 普通显示, 上月, 下月
        /// </summary>
        public enum Cell_status
        {
            /// <summary>
            /// The first member, value 0, so an unassigned Cell_status reads as PTXS.
            /// </summary>
            PTXS,
            Last,
            Next
        }
    }
}
