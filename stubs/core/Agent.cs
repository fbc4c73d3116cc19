// Stand-in for the host game's API (not the host itself): TaleWorlds.MountAndBlade agents, their equipment, weapons, blows, components.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;

namespace TaleWorlds.Core
{
    public enum WeaponClass { Undefined, Dagger, OneHandedSword, TwoHandedSword, OneHandedAxe, TwoHandedAxe, Mace, Pick, TwoHandedMace, OneHandedPolearm, TwoHandedPolearm, LowGripPolearm, Arrow, Bolt, Cartridge, Bow, Crossbow, Stone, Boulder, ThrowingAxe, ThrowingKnife, Javelin, Pistol, Musket, SmallShield, LargeShield, Banner, NumClasses }

    public partial class WeaponComponentData
    {
        public WeaponClass WeaponClass { get; set; }
        public int WeaponLength { get; set; }
    }

    public partial class ItemObject
    {
        public List<WeaponComponentData> Weapons { get; set; } = new List<WeaponComponentData>();
        public WeaponComponentData PrimaryWeapon => Weapons.FirstOrDefault();
    }
}

namespace TaleWorlds.MountAndBlade
{
    public enum BoneBodyPartType : sbyte { None = -1, Head, Neck, Chest, Abdomen, ShoulderLeft, ShoulderRight, ArmLeft, ArmRight, Legs, NumOfBodyPartTypes }

    public partial class Agent
    {
        public enum ControllerType { None, AI, Player, Count }
        public enum HandIndex { MainHand, OffHand }
        public enum WeaponWieldActionType { WithAnimation, Instant, InstantAfterPickUp, WithAnimationUninterruptible }
        public enum UsageDirection { None = -1, AttackUp, AttackDown, AttackLeft, AttackRight, AttackBegin, AttackEnd }
        public enum MortalityState { Mortal, Invulnerable, Immortal }
        public delegate void OnAgentHealthChangedDelegate(Agent agent, float oldHealth, float newHealth);
        public event OnAgentHealthChangedDelegate OnAgentHealthChanged;
        public delegate void OnMountHealthChangedDelegate(Agent agent, Agent mount, float oldHealth, float newHealth);
        public event OnMountHealthChangedDelegate OnMountHealthChanged;
        public enum WatchState { Patrolling, Cautious, Alarmed }
        [Flags] public enum AIStateFlag : uint { None = 0, Cautious = 1, Alarmed = 2, Paused = 4 }

        public static Agent Main => Mission.Current?.MainAgent;
        private readonly List<AgentComponent> _components = new List<AgentComponent>();
        private readonly Dictionary<EquipmentIndex, GameEntity> _weaponEntities = new Dictionary<EquipmentIndex, GameEntity>();
        private readonly EquipmentIndex[] _wielded = { EquipmentIndex.None, EquipmentIndex.None };
        private float _health = 100f;
        public Agent(Mission mission, int index, BasicCharacterObject character, bool isHuman) { Mission = mission; Index = index; Character = character; IsHuman = isHuman; AgentVisuals = new MBAgentVisuals(GameEntity.CreateEmpty(mission?.Scene)); }
        public Mission Mission { get; }
        public int Index { get; }
        public BasicCharacterObject Character { get; }
        public string Name => Character?.Name?.ToString() ?? "";
        public bool IsHuman { get; }
        public bool IsMount => !IsHuman;
        public Team Team { get; set; }
        public ControllerType Controller { get; set; }
        public bool IsPlayerControlled => Controller == ControllerType.Player;
        public bool IsAIControlled => Controller == ControllerType.AI;
        public AgentState State { get; private set; } = AgentState.Active;
        public bool IsActive() => State == AgentState.Active;
        public MortalityState CurrentMortalityState { get; set; }
        public Vec3 Position { get; private set; }
        public Vec3 LookDirection { get; set; } = new Vec3(0, 1, 0);
        public Vec3? PointOfInterest { get; private set; }
        public MatrixFrame Frame => new MatrixFrame(new Mat3(Vec3.CrossProduct(LookDirection, Vec3.Up), LookDirection, Vec3.Up), Position);
        public MatrixFrame LookFrame => Frame;
        public float HealthLimit { get; set; } = 100f;
        public float Health { get => _health; set { float old = _health; _health = value; OnAgentHealthChanged?.Invoke(this, old, value); RiderAgent?.OnMountHealthChanged?.Invoke(RiderAgent, this, old, value); } }
        public MissionEquipment Equipment { get; } = new MissionEquipment();
        public Equipment SpawnEquipment { get; set; }
        private Agent _mountAgent;
        public Agent MountAgent { get => _mountAgent; set { if (_mountAgent != null) _mountAgent.RiderAgent = null; _mountAgent = value; if (value != null) value.RiderAgent = this; } }
        public Agent RiderAgent { get; private set; }
        public Agent LookAgent { get; private set; }
        public WatchState CurrentWatchState { get; private set; }
        public AIStateFlag AIStateFlags { get; set; }
        public MBAgentVisuals AgentVisuals { get; }
        public UsableMissionObject CurrentlyUsedGameObject { get; private set; }
        public bool IsUsingGameObject => CurrentlyUsedGameObject != null;

        internal void SetInitialFrame(Vec3 position, Vec2 direction) { Position = position; LookDirection = new Vec3(direction.x, direction.y, 0f); }
        public void TeleportToPosition(Vec3 position) => Position = position;
        public void SetLookToPointOfInterest(Vec3 point) => PointOfInterest = point;
        public void DisableLookToPointOfInterest() => PointOfInterest = null;
        public void SetLookAgent(Agent agent) => LookAgent = agent;
        public void ResetLookAgent() => LookAgent = null;
        public void SetWatchState(WatchState watchState)
        {
            CurrentWatchState = watchState;
            AIStateFlag flag = watchState == WatchState.Alarmed ? AIStateFlag.Alarmed : watchState == WatchState.Cautious ? AIStateFlag.Cautious : AIStateFlag.None;
            AIStateFlags = (AIStateFlags & ~(AIStateFlag.Alarmed | AIStateFlag.Cautious)) | flag;
            foreach (var b in Mission.MissionBehaviors.ToList()) b.OnAgentAlarmedStateChanged(this, flag);
        }
        public void ToggleInvulnerable() => CurrentMortalityState = CurrentMortalityState == MortalityState.Mortal ? MortalityState.Invulnerable : MortalityState.Mortal;

        public void AddComponent(AgentComponent agentComponent) => _components.Add(agentComponent);
        public bool RemoveComponent(AgentComponent agentComponent) => _components.Remove(agentComponent);
        public T GetComponent<T>() where T : AgentComponent => _components.OfType<T>().FirstOrDefault();
        public IReadOnlyList<AgentComponent> Components => _components;
        internal void Tick(float dt) { foreach (var c in _components.ToList()) c.OnTickAsAI(dt); }

        public void EquipWeaponWithNewEntity(EquipmentIndex slotIndex, ref MissionWeapon weapon)
        {
            RemoveEquippedWeapon(slotIndex);
            Equipment[slotIndex] = weapon;
            var e = GameEntity.CreateEmpty(Mission?.Scene);
            e.Name = weapon.Item?.StringId ?? "";
            AgentVisuals.GetEntity().AddChild(e);
            _weaponEntities[slotIndex] = e;
        }
        public void RemoveEquippedWeapon(EquipmentIndex slotIndex)
        {
            if (slotIndex < EquipmentIndex.Weapon0 || slotIndex >= EquipmentIndex.NumAllWeaponSlots) return;
            for (int h = 0; h < 2; h++) if (_wielded[h] == slotIndex) _wielded[h] = EquipmentIndex.None;
            if (_weaponEntities.TryGetValue(slotIndex, out var e)) { e.Remove(0); _weaponEntities.Remove(slotIndex); }
            Equipment[slotIndex] = MissionWeapon.Invalid;
        }
        public GameEntity GetWeaponEntityFromEquipmentSlot(EquipmentIndex slotIndex) => _weaponEntities.TryGetValue(slotIndex, out var e) ? e : null;
        public EquipmentIndex GetWieldedItemIndex(HandIndex index) => _wielded[(int)index];
        public MissionWeapon WieldedWeapon => _wielded[0] == EquipmentIndex.None ? MissionWeapon.Invalid : Equipment[_wielded[0]];
        /// <summary>
        /// Ignores the wield action type and the spawn flag, and only ever sets the main hand. The
        /// host game wields a shield in the off hand, but here a shield takes the main hand.
        /// </summary>
        public void TryToWieldWeaponInSlot(EquipmentIndex slotIndex, WeaponWieldActionType type, bool isWieldedOnSpawn) { if (slotIndex == EquipmentIndex.None || !Equipment[slotIndex].IsEmpty) _wielded[0] = slotIndex; }
        public void TryToSheathWeaponInHand(HandIndex handIndex, WeaponWieldActionType type) => _wielded[(int)handIndex] = EquipmentIndex.None;
        public void DropItem(EquipmentIndex itemIndex) => RemoveEquippedWeapon(itemIndex);
        public void OnItemPickup(SpawnedItemEntity spawnedItemEntity, EquipmentIndex weaponPickUpSlotIndex, out bool removeWeapon)
        {
            EquipmentIndex slot = weaponPickUpSlotIndex != EquipmentIndex.None ? weaponPickUpSlotIndex : Enumerable.Range(0, 5).Select(i => (EquipmentIndex)i).FirstOrDefault(i => Equipment[i].IsEmpty);
            MissionWeapon w = spawnedItemEntity.WeaponCopy;
            EquipWeaponWithNewEntity(slot, ref w);
            removeWeapon = true;
        }

        public void UseGameObject(UsableMissionObject usedObject, int preferenceIndex = -1)
        {
            CurrentlyUsedGameObject = usedObject;
            usedObject.UserAgent = this;
            foreach (var b in Mission.MissionBehaviors.ToList()) b.OnObjectUsed(this, usedObject);
        }
        public void StopUsingGameObject(bool isSuccessful = true, bool autoAttachUserToFormation = true, bool doNotMakeUserMove = false)
        {
            UsableMissionObject o = CurrentlyUsedGameObject;
            if (o == null) return;
            CurrentlyUsedGameObject = null;
            o.UserAgent = null;
            foreach (var b in Mission.MissionBehaviors.ToList()) b.OnObjectStoppedBeingUsed(this, o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RegisterBlow(Blow blow, ref AttackCollisionData collisionData)
        {
            if (State != AgentState.Active) return;
            Agent attacker = Mission?.FindAgentWithIndex(blow.OwnerId);
            MissionWeapon weapon = blow.WeaponRecord;
            if (CurrentMortalityState != MortalityState.Invulnerable) Health = Math.Max(CurrentMortalityState == MortalityState.Immortal ? 1f : 0f, Health - blow.InflictedDamage);
            foreach (var c in _components.ToList()) c.OnHit(attacker, blow.InflictedDamage, in weapon);
            Mission?.OnAgentHit(this, attacker, in weapon, in blow, in collisionData);
            if (Health <= 0f) Die(blow);
        }

        public void Die(Blow b)
        {
            if (State != AgentState.Active) return;
            if (Health > 0f) Health = 0f;
            State = AgentState.Killed;
            Mission?.OnAgentRemoved(this, Mission.FindAgentWithIndex(b.OwnerId), AgentState.Killed, new KillingBlow(b, Position));
        }

        public void FadeOut(bool hideInstantly, bool hideMount)
        {
            if (State != AgentState.Active) return;
            State = AgentState.Deleted;
            Mission?.OnAgentRemoved(this, null, AgentState.Active, default(KillingBlow));
        }
        public override string ToString() => Name;
    }

    public partial class MissionEquipment
    {
        private readonly MissionWeapon[] _weaponSlots = new MissionWeapon[(int)EquipmentIndex.NumAllWeaponSlots];
        public MissionWeapon this[EquipmentIndex index] { get => _weaponSlots[(int)index]; set => _weaponSlots[(int)index] = value; }
        public MissionWeapon this[int index] { get => _weaponSlots[index]; set => _weaponSlots[index] = value; }
    }

    public partial struct MissionWeapon
    {
        public static readonly MissionWeapon Invalid = default(MissionWeapon);
        public MissionWeapon(ItemObject item, ItemModifier itemModifier, Banner banner) { Item = item; ItemModifier = itemModifier; Banner = banner; }
        public ItemObject Item { get; }
        public ItemModifier ItemModifier { get; }
        public Banner Banner { get; }
        public bool IsEmpty => Item == null;
        /// <summary>
        /// Always the item's first weapon usage in this stub. The host game picks the usage by the
        /// weapon's current usage index, so an item with several usages can report a different one
        /// there.
        /// </summary>
        public WeaponComponentData CurrentUsageItem => Item?.PrimaryWeapon;
        public WeaponStatsData[] GetWeaponStatsData() => (Item?.Weapons ?? new List<WeaponComponentData>()).Select(w => new WeaponStatsData { WeaponLength = w.WeaponLength }).ToArray();
        public override string ToString() => Item?.StringId ?? "";
    }

    public partial struct WeaponStatsData
    {
        public int WeaponLength;
    }

    public partial struct Blow
    {
        public int OwnerId;
        public int InflictedDamage, SelfInflictedDamage;
        public float AbsorbedByArmor;
        public bool DamageCalculated;
        public DamageTypes DamageType;
        public BoneBodyPartType VictimBodyPart;
        public sbyte BoneIndex;
        public Vec3 Position, Direction;
        public MissionWeapon WeaponRecord;
        public Blow(int ownerId) : this() { OwnerId = ownerId; }
    }

    public partial struct KillingBlow
    {
        public int OwnerId, InflictedDamage;
        public DamageTypes DamageType;
        public Vec3 BlowPosition;
        public bool IsValid;
        public KillingBlow(Blow b, Vec3 ragdollImpulsePoint) : this() { OwnerId = b.OwnerId; InflictedDamage = b.InflictedDamage; DamageType = b.DamageType; BlowPosition = ragdollImpulsePoint; IsValid = true; }
    }

    public partial struct AttackCollisionData { }

    public partial class AgentComponent
    {
        protected readonly Agent Agent;
        public AgentComponent(Agent agent) { Agent = agent; }
        public virtual void OnHit(Agent affectorAgent, int damage, in MissionWeapon affectorWeapon) { }
        public virtual void OnTickAsAI(float dt) { }
    }

    public partial class MBAgentVisuals
    {
        private readonly GameEntity _entity;
        private readonly Skeleton _skeleton = new Skeleton();
        public MBAgentVisuals(GameEntity entity) { _entity = entity; }
        public GameEntity GetEntity() => _entity;
        public Skeleton GetSkeleton() => _skeleton;
        public MatrixFrame GetGlobalFrame() => _entity.GetGlobalFrame();
    }
}
