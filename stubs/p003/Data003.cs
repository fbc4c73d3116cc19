// Stand-in for the host game's API (not the host itself): heroes and clans read from the module's XML.
using System.Xml;
using TaleWorlds.Localization;
using TaleWorlds.ObjectSystem;

namespace TaleWorlds.CampaignSystem
{
    public partial class Hero
    {
        /// <summary>A hero of the module's XML: the character of the same id becomes this hero; alive in the campaign.</summary>
        public override void Deserialize(MBObjectManager objectManager, XmlNode node)
        {
            base.Deserialize(objectManager, node);
            CharacterObject = objectManager.GetOrCreatePresumed<CharacterObject>(StringId);
            SetName(CharacterObject.Name, CharacterObject.Name);
            CharacterObject.HeroObject = this;
            if (node.Attributes["faction"] != null) Clan = objectManager.GetOrCreatePresumed<Clan>(node.Attributes["faction"].Value);
            if (Campaign.Current != null && !Campaign.Current.AliveHeroesList.Contains(this)) Campaign.Current.AliveHeroesList.Add(this);
        }
    }

    public partial class Clan
    {
        /// <summary>A clan of the module's XML (element "Faction"): name, culture, minor or bandit; listed in the campaign.</summary>
        public override void Deserialize(MBObjectManager objectManager, XmlNode node)
        {
            base.Deserialize(objectManager, node);
            Name = new TextObject(node.Attributes["name"]?.Value ?? StringId);
            if (node.Attributes["culture"] != null) Culture = objectManager.GetOrCreatePresumed<CultureObject>(node.Attributes["culture"].Value);
            IsMinorFaction = node.Attributes["is_minor_faction"]?.Value == "true";
            IsBanditFaction = node.Attributes["is_bandit"]?.Value == "true";
            if (Campaign.Current != null && !Campaign.Current.ClansList.Contains(this)) Campaign.Current.ClansList.Add(this);
        }
    }
}
