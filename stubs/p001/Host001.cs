// Stand-in for the host game's API (not the host itself): sounds, timers, feats, traits, hero creation and actions, sandbox mission logics.
using System;
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.CharacterDevelopment;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ObjectSystem;

namespace TaleWorlds.Engine
{
    /// <summary>A sound event: only its state (playing, position) is kept.</summary>
    public partial class SoundEvent
    {
        /// <summary>
        /// The game's engine resolves sound event names against its loaded sound banks. Here an id
        /// is only the name's index in this list, and a new name is appended on first request, so
        /// every name gets an id and none plays.
        /// </summary>
        private static readonly List<string> _ids = new List<string>();
        public int EventId { get; private set; }
        public Vec3 Position { get; private set; }
        private bool _playing;
        public static int GetEventIdFromString(string eventName) { int i = _ids.IndexOf(eventName); if (i < 0) { _ids.Add(eventName); i = _ids.Count - 1; } return i; }
        public static SoundEvent CreateEvent(int soundEventId, Scene scene) => new SoundEvent { EventId = soundEventId };
        public static SoundEvent CreateEventFromString(string eventId, Scene scene) => CreateEvent(GetEventIdFromString(eventId), scene);
        /// <summary>
        /// The game loads the file as a programmer sound. Here the event name, the 3D flag and the
        /// blocking flag are ignored, and the file path is used as an ordinary event name.
        /// </summary>
        public static SoundEvent CreateEventFromExternalFile(string programmerSoundEventName, string filePath, Scene scene, bool is3d = false, bool isBlocking = false) => CreateEventFromString(filePath, scene);
        public bool Play() => _playing = true;
        public bool PlayInPosition(Vec3 position) { Position = position; return _playing = true; }
        public void SetPosition(Vec3 vec) => Position = vec;
        public void Stop() => _playing = false;
        public void Pause() => _playing = false;
        public void Resume() => _playing = true;
        public bool IsPlaying() => _playing;
        /// <summary>
        /// The game asks the engine whether the event is still valid. Here it is always true.
        /// </summary>
        public bool IsValid => true;
        public void Release() => _playing = false;
        /// <summary>
        /// The empty body drops the value. The game passes it on to the playing sound event.
        /// </summary>
        public void SetParameter(string parameterName, float value) { }
    }
}

namespace TaleWorlds.MountAndBlade
{
    public static partial class MBCommon
    {
        /// <summary>
        /// The game's engine advances this clock. Here it stands still until test code assigns it,
        /// so timers built on it never expire by themselves.
        /// </summary>
        public static float ApplicationTime;
        public static float GetApplicationTime() => ApplicationTime;
        public static float GetTotalMissionTime() => Mission.Current?.CurrentTime ?? 0f;
    }

    public partial struct MissionTime
    {
        private readonly float _time;
        public MissionTime(float time) { _time = time; }
        public float ToSeconds => _time;
        public float ElapsedSeconds => MBCommon.GetApplicationTime() - _time;
    }

    /// <summary>A timer over the host's application time.</summary>
    public partial class MissionTimer
    {
        private float _startTime;
        private readonly float _duration;
        public MissionTimer(float duration) { _duration = duration; _startTime = MBCommon.GetApplicationTime(); }
        public MissionTime GetStartTime() => new MissionTime(_startTime);
        public float GetTimerDuration() => _duration;
        public float GetRemainingTimeInSeconds(bool synched = false) => Math.Max(0f, _startTime + _duration - MBCommon.GetApplicationTime());
        public bool Check(bool reset = false)
        {
            bool done = MBCommon.GetApplicationTime() - _startTime >= _duration;
            if (done && reset) _startTime = MBCommon.GetApplicationTime();
            return done;
        }
        public static MissionTimer CreateSynchedTimerClient(float startTime, float duration) => new MissionTimer(duration) { _startTime = startTime };
    }
}

namespace TaleWorlds.Core
{
    public partial class Timer
    {
        private float _startTime;
        private readonly float _duration;
        private readonly bool _autoReset;
        public Timer(float gameTime, float duration, bool autoReset = true) { _startTime = gameTime; _duration = duration; _autoReset = autoReset; }
        public float ElapsedTime { get; private set; }
        public float Duration => _duration;
        public float GetStartTime() => _startTime;
        public bool Check(float gameTime)
        {
            ElapsedTime = gameTime - _startTime;
            if (ElapsedTime < _duration) return false;
            if (_autoReset) _startTime = gameTime;
            return true;
        }
        public void Reset(float gameTime) { _startTime = gameTime; ElapsedTime = 0f; }
    }
}

namespace TaleWorlds.CampaignSystem.CharacterDevelopment
{
    public partial class FeatObject : MBObjectBase
    {
        public enum AdditionType { Add, AddFactor }
        public TextObject Name { get; private set; }
        public TextObject Description { get; private set; }
        public float EffectBonus { get; private set; }
        public bool IsPositive { get; private set; }
        public AdditionType IncrementType { get; private set; }
        public FeatObject() { }
        public FeatObject(string stringId) : base(stringId) { }
        public void Initialize(string name, string description, float effectBonus, bool isPositive, AdditionType incrementType)
        { Name = new TextObject(name); Description = new TextObject(description); EffectBonus = effectBonus; IsPositive = isPositive; IncrementType = incrementType; }
    }

    public partial class DefaultCulturalFeats { }

    public partial class TraitObject : MBObjectBase
    {
        public static readonly List<TraitObject> AllList = new List<TraitObject>();
        public static IEnumerable<TraitObject> All => AllList;
        public int MinValue { get; private set; } = -2;
        public int MaxValue { get; private set; } = 2;
        public TraitObject(string stringId) : base(stringId) { AllList.Add(this); }
    }

    public static partial class DefaultTraits
    {
        /// <summary>
        /// Only these six traits exist in this stub. Each is made with fixed bounds of -2 to 2 and
        /// is not read from the game's data, unlike the game's far longer list.
        /// </summary>
        public static TraitObject Frequency { get; } = new TraitObject("Frequency");
        public static TraitObject Honor { get; } = new TraitObject("Honor");
        public static TraitObject Mercy { get; } = new TraitObject("Mercy");
        public static TraitObject Generosity { get; } = new TraitObject("Generosity");
        public static TraitObject Valor { get; } = new TraitObject("Valor");
        public static TraitObject Calculating { get; } = new TraitObject("Calculating");
    }
}

namespace TaleWorlds.CampaignSystem
{
    public partial class CharacterObject
    {
        public readonly Dictionary<TraitObject, int> Traits = new Dictionary<TraitObject, int>();
        public int GetTraitLevel(TraitObject trait) => HeroObject != null && HeroObject.CharacterObject == this && HeroObject.Traits.TryGetValue(trait, out int h) ? h : (Traits.TryGetValue(trait, out int v) ? v : 0);
    }

    public partial class Hero
    {
        public readonly Dictionary<TraitObject, int> Traits = new Dictionary<TraitObject, int>();
        public void SetTraitLevel(TraitObject trait, int value) => Traits[trait] = MBMath.ClampInt(value, trait.MinValue, trait.MaxValue);
        public int GetTraitLevel(TraitObject trait) => Traits.TryGetValue(trait, out int v) ? v : 0;
        public bool HiddenInEncylopedia { get; private set; }
    }

    public static partial class HeroCreator
    {
        private static int _nextHeroNumber;
        /// <summary>A new active hero made from a template character, living in the settlement.</summary>
        public static Hero CreateSpecialHero(CharacterObject template, Settlement bornSettlement = null, Clan faction = null, Clan supporterOfClan = null, int age = -1)
        {
            // Unlike the game's hero creator, this copies only the id, culture, occupation, level,
            // name and traits of the template. It gives no body, equipment or randomised traits,
            // and an age below zero keeps the default age.
            var character = new CharacterObject { StringId = template.StringId + "_" + _nextHeroNumber++, Culture = template.Culture, Occupation = template.Occupation, Level = template.Level };
            character.SetName(template.Name);
            var hero = new Hero { StringId = character.StringId, CharacterObject = character, Template = template, Clan = faction, SupporterOf = supporterOfClan, HomeSettlement = bornSettlement, BornSettlement = bornSettlement, Culture = template.Culture };
            if (age >= 0) hero.Age = age;
            hero.SetName(template.Name, template.Name);
            character.HeroObject = hero;
            foreach (var t in template.Traits) hero.Traits[t.Key] = t.Value;
            MBObjectManager.Instance.RegisterObject(character);
            MBObjectManager.Instance.RegisterObject(hero);
            Campaign.Current.AliveHeroesList.Add(hero);
            return hero;
        }
    }
}

namespace TaleWorlds.CampaignSystem.Actions
{
    public static partial class EnterSettlementAction
    {
        public static void ApplyForCharacterOnly(Hero hero, Settlement settlement) { hero.CurrentSettlement = settlement; hero.StayingInSettlement = settlement; }
    }

    public static partial class GiveGoldAction
    {
        public static void ApplyBetweenCharacters(Hero giverHero, Hero recipientHero, int amount, bool disableNotification = false)
        {
            giverHero?.ChangeHeroGold(-amount);
            recipientHero?.ChangeHeroGold(amount);
        }
    }

    public static partial class KillCharacterAction
    {
        /// <summary>
        /// The game's kill action also removes the hero from party and settlement and fires
        /// campaign events. Here only the hero's state becomes Dead, and the killer and
        /// notification are ignored.
        /// </summary>
        public static void ApplyByMurder(Hero victim, Hero killer = null, bool showNotification = true) => victim.ChangeState(Hero.CharacterStates.Dead);
    }
}

namespace Helpers
{
    public static partial class SettlementHelper
    {
        public static Settlement GetRandomTown(Clan fromFaction = null) => Settlement.All.Where(s => s.IsTown && (fromFaction == null || s.OwnerClan == fromFaction)).ToList().GetRandomElement();
    }

    public static partial class HeroHelper
    {
        public static Clan GetRandomClanForNotable(Hero hero) => Clan.All.Where(c => !c.IsBanditFaction && c.Culture == hero.Culture).ToList().GetRandomElement();
    }
}

namespace SandBox.Missions.MissionLogics
{
    /// <summary>The location missions' agent handler: spawns the player's agent on the player's team before the behaviours start.</summary>
    public partial class MissionAgentHandler : MissionLogic
    {
        public override void OnBehaviorInitialize()
        {
            if (Mission.MainAgent == null && Hero.MainHero != null)
                Mission.SpawnAgent(new AgentBuildData(Hero.MainHero.CharacterObject).Team(Mission.PlayerTeam ?? Mission.AddTeam(BattleSideEnum.Attacker, null, true)).Controller(Agent.ControllerType.Player).CivilianEquipment(true));
        }
    }
}

namespace SandBox.Missions.MissionLogics.Towns
{
    public partial class TownCenterMissionController : MissionLogic
    {
        /// <summary>
        /// The empty body spawns no townsfolk or other agents, as the game's town controller does.
        /// </summary>
        public override void AfterStart() { }
    }
}
