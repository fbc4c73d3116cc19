/*
 * A settlement component type with no members. The encounter patch gives settlements that carry it
 * their custom encounter.
 */
using TaleWorlds.CampaignSystem.Settlements;

namespace SettlementSelfBuild.Utils
{
    public class ZaltavoSettlementComponent : SettlementComponent
    {
    }
}
