/*
 * Holds mod toggle flags in one static shared instance; the SaveableField numbers mark which flags
 * the save system should keep.
 */
using TaleWorlds.Core;
using TaleWorlds.SaveSystem;

namespace BaseOverhaul.GameData
{
    public class CustomGameSetting
    {
        public static CustomGameSetting customGameSetting = new CustomGameSetting();

        [SaveableField(1)]
        public bool IsTorch = true; //切换手持羊毛排绳火把

        [SaveableField(2)]
        public bool IsFlag = true;  //切换盔旗

        [SaveableField(3)]
        public bool IsFireArrow = true; //切换投射油罐火焚

        [SaveableField(4)]
        public bool IsAbleBanishLand = false; //玩家是否允许操作治理王国土地自己管理

        /// <summary>
        /// Has no SaveableField, so the save system is not told to keep it.
        /// </summary>
        public bool IsDialogue = true;  //语言对话

    }

}
