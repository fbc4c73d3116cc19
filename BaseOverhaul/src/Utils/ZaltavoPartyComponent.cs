/*
 * The party component of the quest parties: it belongs to a clan. CreateZaltavoParty makes a new
 * party whose id starts with the given prefix and is unique, owned by the clan; the caller places
 * and fills it (InitializeMobilePartyAroundPosition, AddMember...).
 */
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.ObjectSystem;

namespace BaseOverhaul.Utils
{
    public class ZaltavoPartyComponent : PartyComponent
    {
        public Clan Clan { get; private set; }

        public override Hero PartyOwner => Clan?.Leader;

        public override Settlement HomeSettlement => Clan?.Leader?.HomeSettlement;

        protected ZaltavoPartyComponent(Clan clan)
        {
            Clan = clan;
        }

        public static MobileParty CreateZaltavoParty(string stringIdPrefix, Clan clan)
        {
            int index = 1;
            while (MBObjectManager.Instance.GetObject<MobileParty>(stringIdPrefix + index) != null)
            {
                index++;
            }
            return MobileParty.CreateParty(stringIdPrefix + index, new ZaltavoPartyComponent(clan), delegate (MobileParty mobileParty)
            {
                mobileParty.ActualClan = clan;
            });
        }
    }
}
