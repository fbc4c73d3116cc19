// Stand-in for the host game's API (not the host itself): pet screen item view model, item ctor, MathF.Min, item roster removal, current game-state manager, map state.
using System;
using TaleWorlds.Core;
using TaleWorlds.Library;

namespace TaleWorlds.Core.ViewModelCollection
{
    public partial class ItemCollectionElementViewModel : ViewModel
    {
        public string StringId { get; set; }
        public string ItemModifierId { get; set; }
        public string BannerCode { get; set; }
        public float InitialPanRotation { get; set; }
        public void FillFrom(EquipmentElement item, string bannerCode = "") { StringId = item.Item?.StringId ?? ""; ItemModifierId = item.ItemModifier?.StringId ?? ""; BannerCode = bannerCode; }
    }
}

namespace TaleWorlds.Core
{
    public partial class ItemObject
    {
        public ItemObject() { }
        public ItemObject(string stringId) : base(stringId) { }
    }
}

namespace TaleWorlds.Library
{
    public static partial class MathF
    {
        public static float Min(float a, float b) => Math.Min(a, b);
    }
}

namespace TaleWorlds.CampaignSystem.Roster
{
    public partial class ItemRoster
    {
        public new void Remove(ItemRosterElement itemRosterElement) => AddToCounts(itemRosterElement.EquipmentElement, -itemRosterElement.Amount);
    }
}

