/*
 * Supplies agent origin data for battles from an explicitly given combatant, troop and rank.
 * Banner and faction colors are read from the combatant on every access, and the face seed comes
 * from the troop and rank. The wounded, killed and routed notifications only mark the origin as
 * removed.
 */
using TaleWorlds.Core;

namespace ZenneLin.Utils {
    public class SBEAgentOrigin : IAgentOriginBase {
        private readonly UniqueTroopDescriptor _descriptor;
        private readonly bool _isPlayerSide;
        private bool _isRemoved;

        public IBattleCombatant CustomBattleCombatant { get; private set; }
        IBattleCombatant IAgentOriginBase.BattleCombatant => CustomBattleCombatant;

        public BasicCharacterObject Troop { get; private set; }

        public int Rank { get; private set; }

        public Banner Banner => CustomBattleCombatant.Banner;

        public bool IsUnderPlayersCommand => _isPlayerSide;

        public uint FactionColor => CustomBattleCombatant.BasicCulture.Color;

        public uint FactionColor2 => CustomBattleCombatant.BasicCulture.Color2;

        /// <summary>
        /// The same troop and rank always give the same face seed, so a random rank gives a random
        /// face.
        /// </summary>
        public int Seed => Troop.GetDefaultFaceSeed(Rank);

        public int UniqueSeed => _descriptor.UniqueSeed;

        public SBEAgentOrigin(IBattleCombatant customBattleCombatant, BasicCharacterObject characterObject,
                              bool isPlayerSide, int rank = -1,
                              UniqueTroopDescriptor uniqueNo = new UniqueTroopDescriptor()) {
            CustomBattleCombatant = customBattleCombatant;
            Troop = characterObject;
            // An invalid descriptor is replaced by one built from the current game's next unique
            // seed, so Game.Current must be set in that case.
            _descriptor = uniqueNo.IsValid ? uniqueNo : new UniqueTroopDescriptor(Game.Current.NextUniqueTroopSeed);
            // -1 means no rank was given and is replaced by MBRandom.RandomInt(10000). Any other
            // value, even a negative one, is kept.
            Rank = rank == -1 ? MBRandom.RandomInt(10000) : rank;
            _isPlayerSide = isPlayerSide;
        }

        /// <summary>
        /// The first of SetWounded, SetKilled or SetRouted sets _isRemoved, and later calls return
        /// at once. The flag changes nothing else here.
        /// </summary>
        public void SetWounded() {
            if (_isRemoved) {
                return;
            }
            _isRemoved = true;
            return;
        }

        public void SetKilled() {
            if (_isRemoved) {
                return;
            }
            _isRemoved = true;
            return;
        }

        public void SetRouted() {
            if (_isRemoved) {
                return;
            }
            _isRemoved = true;
            return;
        }

        /// <summary>
        /// Removal, score and banner notifications are accepted and ignored.
        /// </summary>
        public void OnAgentRemoved(float agentHealth) { }

        void IAgentOriginBase.OnScoreHit(BasicCharacterObject victim, BasicCharacterObject captain, int damage,
                                         bool isFatal, bool isTeamKill, WeaponComponentData attackerWeapon) { }

        public void SetBanner(Banner banner) { }
    }
}
