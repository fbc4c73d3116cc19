// Stand-in for the host game's API (not the host itself): party, roster, map terrain and config members the lord-decision events and scene UI use.
using System;
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;
using TaleWorlds.Library;

namespace TaleWorlds.Library
{
    public partial struct PathFaceRecord
    {
        public int FaceIndex, FaceGroupIndex, FaceIslandIndex;
        public PathFaceRecord(int index, int groupIndex, int islandIndex) { FaceIndex = index; FaceGroupIndex = groupIndex; FaceIslandIndex = islandIndex; }
    }

    public static partial class MathF
    {
        public static float Sqrt(float x) => (float)Math.Sqrt(x);
        public static float Pow(float x, float y) => (float)Math.Pow(x, y);
    }
}

namespace TaleWorlds.Core
{
    public enum TerrainType { Water, Mountain, Snow, Steppe, Plain, Desert, Swamp, Dune, Bridge, River, Forest, Fording, Lake, Canyon, RuralArea }
}

namespace TaleWorlds.CampaignSystem
{
    public partial interface IMapScene { TerrainType GetFaceTerrainType(PathFaceRecord navMeshFace); }
}

namespace SandBox
{
    public partial class MapScene
    {
        public Dictionary<int, TerrainType> FaceTerrainTypes { get; } = new Dictionary<int, TerrainType>();
        /// <summary>
        /// Gives Plain for any face not put in the dictionary. The game reads the terrain type from
        /// the map's navigation mesh.
        /// </summary>
        public TerrainType GetFaceTerrainType(PathFaceRecord navMeshFace) => FaceTerrainTypes.TryGetValue(navMeshFace.FaceIndex, out TerrainType t) ? t : TerrainType.Plain;
    }
}

namespace TaleWorlds.CampaignSystem.Party
{
    public partial class MobileParty
    {
        public PathFaceRecord CurrentNavigationFace { get; set; }
        public float RecentEventsMorale { get; set; }
        public Settlement BesiegedSettlement { get; set; }
    }
}

namespace TaleWorlds.CampaignSystem.Settlements
{
    public partial class Settlement
    {
        public Hero Owner => OwnerClan?.Leader;
    }
}

namespace TaleWorlds.CampaignSystem.Roster
{
    public partial class TroopRoster
    {
        public void AddToCountsAtIndex(int index, int countChange, int woundedCountChange = 0, int xpChange = 0, bool removeDepleted = true)
        {
            var e = _data[index];
            e.Number += countChange; e.WoundedNumber = Math.Min(e.Number, Math.Max(0, e.WoundedNumber + woundedCountChange)); e.Xp += xpChange;
            _data[index] = e;
            if (e.Number <= 0 && removeDepleted) _data.RemoveAt(index);
        }
        public void WoundNumberOfTroopsRandomly(int numberOfMen)
        {
            for (int n = 0; n < numberOfMen; n++)
            {
                List<int> healthy = Enumerable.Range(0, _data.Count).Where(i => !_data[i].Character.IsHero && _data[i].Number > _data[i].WoundedNumber).ToList();
                if (healthy.Count == 0) return;
                AddToCountsAtIndex(healthy.GetRandomElement(), 0, 1);
            }
        }
    }
}

namespace TaleWorlds.MountAndBlade
{
    public static partial class BannerlordConfig
    {
        public static string Language { get; set; } = "English";
        public static bool StopGameOnFocusLost { get; set; } = true;
    }
}
