/*
 * Static hub for dialog boxes. AddDialogBox converts the message to text, hands it with priority,
 * speaker, sound path and callback to FiringDialogBox subscribers, then logs it in red.
 */
using System;

using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Localization;

#pragma warning disable CS0108 // 成员隐藏继承的成员;缺少新关键字
namespace ZenneLin.DialogBox.Core
{
    public class DialogBoxEvent
    {
        public static event Action<string,int,BasicCharacterObject,string,Action<bool>> FiringDialogBox;

        public static void AddDialogBox(TaleWorlds.Localization.TextObject message, int priorty = 0, BasicCharacterObject announcerCharacter = null, string soundEventPath = "", Action<bool> action = null)
        {
            // With no subscribers no box is shown, though the text is still logged.
            FiringDialogBox?.Invoke(message.ToString(), priorty, announcerCharacter, soundEventPath,action);
            TaleWorlds.Library.Debug.Print(message.ToString(), 0, TaleWorlds.Library.Debug.DebugColor.Red);
        }

    }
}
#pragma warning restore CS0108 // 成员隐藏继承的成员;缺少新关键字
