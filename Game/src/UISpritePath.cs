/*
 * Central table of Resources paths for UI sprites, grouped into nested static classes. Callers
 * pass these to Resources.Load, so each path is relative to a Resources folder and carries no
 * extension.
 */
using UnityEngine;

internal class UISpritePath
{
    /// <summary>
    /// Fixed-size array of five entries, so valid indexes are 0 to 4.
    /// </summary>
    internal static string[] CrystalIcons = new string[5] { string.Empty, "UI/1025", "UI/1026", "UI/1027", "UI/1028", };
    /// <summary>
    /// Three head paths, indexed 0 to 2.
    /// </summary>
    internal static string[] herosHeads = new string[] { "UI/1041", "UI/1042", "UI/1043" };

    internal static string gold = "UI/3401";
    internal static string RMB = "UI/3402";

    internal static string Lock = "UI/3409";

    internal static string GouBlack = "UI/2005";
    internal static string GouGreen = "UI/3405";

    internal static class SkillBgs_big
    {
        /// <summary>
        /// Five color paths indexed 0 to 4; the big and small sets share the same gray path.
        /// </summary>
        internal static string[] colors = new string[] { "UI/1007", "UI/1008", "UI/1009", "UI/1010", "UI/1011" };
        internal static string gray = "UI/1012";
    }
    internal static class SkillBgs_small
    {
        internal static string[] colors = new string[] { "UI/1013", "UI/1014", "UI/1015", "UI/1016", "UI/1017" };
        internal static string gray = "UI/1012";
    }
    /// <summary>
    /// Twelve single-path fields read by name rather than by index.
    /// </summary>
    internal static class SkillIcons
    {
        internal static string shunpi = "UI/2201";
        internal static string hudun = "UI/2202";
        internal static string chongzhuang = "UI/2203";
        internal static string zhansha = "UI/2204";
        internal static string feibiao = "UI/2205";
        internal static string zaoji = "UI/2206";
        internal static string cisha = "UI/2207";
        internal static string tigu = "UI/2208";
        internal static string zhangji = "UI/2209";
        internal static string daoyan = "UI/2211";
        internal static string zhiliao = "UI/2210";
        internal static string leiyun = "UI/2212";
    }
    
    internal static class EquipBgs
    {
        internal static string yellow = "UI/1020";
        internal static string green = "UI/1021";
        internal static string blue = "UI/1022";
        internal static string purple = "UI/1023";
        internal static string orange = "UI/1024";
    }

    internal static class Star
    {
        /// <summary>
        /// Five color paths plus a separate path for the empty star.
        /// </summary>
        internal static string[] colors = new string[] { "UI/3101", "UI/3102", "UI/3103", "UI/3104", "UI/3105" };
        internal static string empty = "UI/3107";
    }

    /// <summary>
    /// Four paths read by field name.
    /// </summary>
    internal static class EquipPropertiesIcons 
    {
        internal static string atk = "UI/3410";
        internal static string crit = "UI/3411";
        internal static string hp = "UI/3412";
        internal static string def = "UI/3413";
    }

    /// <summary>
    /// Each array has twelve entries, one per map index, so CurrMapIndex must stay within 0 to 11
    /// wherever these are read.
    /// </summary>
    internal static class MapIcons 
    {
        internal static string[] bgIcons = new string[] { "UI/4101", "UI/4102", "UI/4103", "UI/4104", "UI/4105", "UI/4106", "UI/4107", "UI/4108", "UI/4109", "UI/4110", "UI/4111", "UI/4112"};
        /// <summary>
        /// Read by BigState_Hero, DropBadge and PanelGameOver with
        /// Global.Self.LevelManager.CurrMapIndex.
        /// </summary>
        internal static string[] badgeIcons = new string[] { "UI/3301", "UI/3302", "UI/3303", "UI/3304", "UI/3305", "UI/3306", "UI/3307", "UI/3308", "UI/3309", "UI/3310", "UI/3311", "UI/3312"};
        internal static string[] icons = new string[] { "UI/3201", "UI/3202", "UI/3203", "UI/3204", "UI/3205", "UI/3206", "UI/3207", "UI/3208", "UI/3209", "UI/3210", "UI/3211", "UI/3212"};
    }
}
