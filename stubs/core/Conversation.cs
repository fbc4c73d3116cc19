// Stand-in for the host game's API (not the host itself): conversations run line by line by token, condition and consequence.
using System;
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.CampaignSystem.Conversation;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.Localization;

namespace TaleWorlds.CampaignSystem.Conversation
{
    public partial class ConversationSentence
    {
        public delegate bool OnConditionDelegate();
        public delegate void OnConsequenceDelegate();
        public delegate bool OnClickableConditionDelegate(out TextObject explanation);
        public delegate PersuasionOptionArgs OnPersuasionOptionDelegate();
        public string Id { get; }
        public string InputToken { get; }
        public string OutputToken { get; }
        public TextObject Text { get; }
        public OnConditionDelegate OnCondition { get; }
        public OnConsequenceDelegate OnConsequence { get; }
        public OnClickableConditionDelegate ClickableCondition { get; set; }
        public int Priority { get; }
        public bool IsPlayer { get; }
        public ConversationSentence(string id, string inputToken, string outputToken, string text, OnConditionDelegate condition, OnConsequenceDelegate consequence, int priority, bool isPlayer)
        { Id = id; InputToken = inputToken; OutputToken = outputToken; Text = new TextObject(text); OnCondition = condition; OnConsequence = consequence; Priority = priority; IsPlayer = isPlayer; }
        public bool Holds() => OnCondition == null || OnCondition();
    }

    public partial class PersuasionOptionArgs { }

    public partial class ConversationCharacterData
    {
        public CharacterObject Character;
        public PartyBase Party;
        public bool NoHorse, NoWeapon, NoArmor, NoBodyMesh, NoHairMesh, SpawnedAfterFight, IsCivilianEquipmentRequiredForLeader;
        public ConversationCharacterData(CharacterObject character, PartyBase party = null, bool noHorse = false, bool noWeapon = false, bool spawnAfterFight = false, bool isCivilianEquipmentRequiredForLeader = false, bool isCivilianEquipmentRequiredForBodyGuardCharacters = false, bool noBodyguards = false)
        { Character = character; Party = party; NoHorse = noHorse; NoWeapon = noWeapon; SpawnedAfterFight = spawnAfterFight; IsCivilianEquipmentRequiredForLeader = isCivilianEquipmentRequiredForLeader; }
    }

    /// <summary>Keeps the dialog lines; a conversation goes from token to token: the first NPC line by priority whose condition
    /// holds is said (lower lines' conditions are not tested) and its consequence runs; then the player chooses among the player
    /// lines whose condition holds; the chosen line's consequence runs before the next lines' conditions are tested;
    /// "close_window" ends it. A consequence that starts a new conversation leaves that one running.</summary>
    public partial class ConversationManager
    {
        public readonly List<ConversationSentence> Sentences = new List<ConversationSentence>();
        public CharacterObject OneToOneConversationCharacter { get; private set; }
        public Hero OneToOneConversationHero => OneToOneConversationCharacter?.HeroObject;
        public bool IsConversationInProgress { get; private set; }
        public string CurrentToken { get; private set; }
        public readonly List<string> SpokenLines = new List<string>();
        public List<ConversationSentence> CurrentPlayerOptions { get; private set; } = new List<ConversationSentence>();
        public event Action ConversationEndOneShot;
        private int _started;
        public ConversationSentence AddSentence(ConversationSentence s) { Sentences.Add(s); return s; }

        public void StartConversation(CharacterObject npc, string startToken = "start")
        {
            OneToOneConversationCharacter = npc;
            IsConversationInProgress = true;
            _started++;
            SpokenLines.Clear();
            CurrentToken = startToken;
            Proceed();
        }

        private IEnumerable<ConversationSentence> LinesFor(string token, bool player) => Sentences.Where(s => s.InputToken == token && s.IsPlayer == player).OrderByDescending(s => s.Priority);

        private void Proceed()
        {
            for (int guard = 0; guard < 1000 && IsConversationInProgress; guard++)
            {
                if (CurrentToken == "close_window") { EndConversation(); return; }
                ConversationSentence npcLine = null;
                foreach (var line in LinesFor(CurrentToken, false)) if (line.Holds()) { npcLine = line; break; }
                if (npcLine != null)
                {
                    Say(npcLine);
                    if (!RunConsequence(npcLine)) return;
                    continue;
                }
                CurrentPlayerOptions = LinesFor(CurrentToken, true).Where(s => s.Holds()).ToList();
                if (CurrentPlayerOptions.Count == 0) EndConversation();
                return;
            }
        }

        /// <summary>
        /// Each line said is recorded by id in SpokenLines and printed to the console with a
        /// [player] or [npc] tag. The game shows the line on its conversation screen instead.
        /// </summary>
        private void Say(ConversationSentence s) { SpokenLines.Add(s.Id); Console.WriteLine((s.IsPlayer ? "[player] " : "[npc] ") + s.Text); }

        /// <summary>The player picks one of the offered lines by id.</summary>
        public void ChoosePlayerOption(string sentenceId)
        {
            var s = CurrentPlayerOptions.FirstOrDefault(o => o.Id == sentenceId) ?? throw new InvalidOperationException("line " + sentenceId + " is not offered at " + CurrentToken);
            if (s.ClickableCondition != null && !s.ClickableCondition(out _)) return;
            Say(s);
            CurrentPlayerOptions = new List<ConversationSentence>();
            if (RunConsequence(s)) Proceed();
        }

        /// <summary>Runs the line's consequence and goes on to its output token, unless the consequence started another conversation.</summary>
        private bool RunConsequence(ConversationSentence s)
        {
            int started = _started;
            s.OnConsequence?.Invoke();
            if (started != _started) return false;
            CurrentToken = s.OutputToken;
            return true;
        }

        public void EndConversation()
        {
            if (!IsConversationInProgress) return;
            IsConversationInProgress = false;
            var character = OneToOneConversationCharacter;
            OneToOneConversationCharacter = null;
            CurrentPlayerOptions = new List<ConversationSentence>();
            CampaignEvents.ConversationEnded.Invoke(character);
            var oneShot = ConversationEndOneShot;
            ConversationEndOneShot = null;
            oneShot?.Invoke();
        }
    }
}

namespace TaleWorlds.CampaignSystem
{
    public static partial class CampaignMapConversation
    {
        /// <summary>
        /// Only the partner's character reaches the conversation manager, and the conversation
        /// starts at once. The player's data, the partner's party and the partner's flags (no
        /// horse, no weapon, civilian equipment, spawned after a fight) are ignored. In the game
        /// they shape who appears in the conversation scene and how they are dressed.
        /// </summary>
        public static void OpenConversation(ConversationCharacterData playerCharacterData, ConversationCharacterData conversationPartnerData)
            => Campaign.Current.ConversationManager.StartConversation(conversationPartnerData.Character);
    }
}
