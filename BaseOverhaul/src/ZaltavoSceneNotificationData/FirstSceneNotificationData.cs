/*
 * The scene notification that shows the secret letter to the hero; the action, if any, runs when
 * the notification closes.
 */
using System;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Localization;

namespace BaseOverhaul.ZaltavoSceneNotificationData
{
    public class FirstSceneNotificationData : SceneNotificationData
    {
        public Hero Hero { get; private set; }

        private readonly Action _onClose;

        public override string SceneID => "scn_cutscene_zaltavo_letter";

        public override TextObject TitleText => new TextObject("{=strFirstSceneNotification001}A secret letter for {NAME}").SetTextVariable("NAME", Hero.Name);

        public FirstSceneNotificationData(Hero hero, Action onClose)
        {
            Hero = hero;
            _onClose = onClose;
        }

        public override void OnCloseAction()
        {
            _onClose?.Invoke();
        }
    }
}
