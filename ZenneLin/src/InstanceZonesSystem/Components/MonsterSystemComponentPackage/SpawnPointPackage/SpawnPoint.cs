/*
 * Spawns monster agents around a fixed point in the running mission and tops them up as they die.
 * Configuration arrives through the constructors and chained setters: position, range, cap, side
 * flag, probability queue, and an IMonsterProBabilityHandle that must be set before any spawn. For
 * each agent, Spawn asks the handler for an InstanceZonesMonster, places it at a random whole-unit
 * offset from Position, scales its driven properties by the victory count, wires its health events
 * and attaches MonsterComponent and PatrolComponent. MonsterDie lowers the live count and calls
 * Spawn again to refill. SpawnBoss places a single boss near the main agent and turns regular
 * spawning off until Reset.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using ZenneLin.CameraMission;
using ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.MosnterPackage;
using ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.SpawnPointPackage.MosterProBabitityHandlePackage;
using ZenneLin.Utils;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;

namespace ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.SpawnPointPackage
{
    internal class SpawnPoint
    {
        /// <summary>
        /// 随机数生成器
        /// </summary>
        private static Random ran2 = new Random(GetRandomSeed());// 生成随机数
        /// <summary>
        /// 生成怪物的范围
        /// </summary>
        private float SpawnRange { get; set; } = 1f;
        private string SpawnPointId { get; set; } //生成怪物的点的唯一表示符号

        private Vec3 Position
        {
            get;
            set;
        }
        /// <summary>
        /// Passed as the side flag to every agent this point spawns, regular monsters and boss
        /// alike.
        /// </summary>
        private bool Isplayer { get; set; } = true; // 生成的怪物是否属于玩家
        
        /// <summary>
        /// Cleared by StopSpawn and SpawnBoss; only Reset sets it back. After a boss appears,
        /// MonsterDie therefore no longer refills.
        /// </summary>
        private bool IsSpawn { get; set; } = true; //是否 允许 怪物生成. <see langword="true"/> => 允许生成. <see langword="false"/> => 不允许生成
        /// <summary>
        /// 最大允许生成怪物数量
        /// </summary>
        private int MaxMonsterCount { get; set; } = 0;
        /// <summary>
        /// 现在生成的怪物数量
        /// </summary>
        private int MonsterCurrentCount { get; set; } = 0;
        /// <summary>
        /// 怪物已经的死亡数量
        /// </summary>
        public int DieCount { get; private set; } = 0;
        /// <summary>
        /// 怪物概率队列体
        /// </summary>
        private MonsterProbabilityQueue MonsterProbabilityQueue { get; set; } = new MonsterProbabilityQueue();
        /// <summary>
        /// 获取当前副本的胜利次数
        /// </summary>
        public int VictoryTimes { get; private set; }
        /// <summary>
        /// 怪物概率处理组件
        /// </summary>
        private IMonsterProBabilityHandle MonsterProBabilityHandle { get; set; }

        /// <summary>
        /// Leaves MaxMonsterCount at 0 and Position at its default, so Spawn's loop adds nobody
        /// until SetAll gives a cap.
        /// </summary>
        public SpawnPoint(string spawnPointId)
        {
            this.SpawnPointId = spawnPointId;
        }

        /// <summary>
        /// The default cap here is 1, unlike the field default of 0 that the id-only constructor
        /// keeps.
        /// </summary>
        public SpawnPoint(string spawnPointId, Vec3 position, float spawnRange = 1f, int maxMonsterCount = 1, bool isplayer = true)
        {
            this.SpawnPointId = spawnPointId;
            this.Position = position;
            this.SpawnRange = spawnRange;
            this.Isplayer = isplayer;
            this.MaxMonsterCount = maxMonsterCount;
        }
        /// <summary>
        /// 禁用生成器的功能.
        /// </summary>
        public SpawnPoint StopSpawn()
        {
            IsSpawn = false;
            return this;
        }

        /// <summary>
        /// 设置各项数据
        /// </summary>
        /// <param name="spawnPointId">生成点表示符</param>
        /// <param name="position">生成点数值</param>
        /// <param name="spawnRange">生成点怪物生成范围</param>
        /// <param name="maxMonsterCount">可生成怪物数量</param>
        /// <param name="isplayer">是否共担玩家</param>
        /// <returns><see cref="SpawnPoint"/></returns>
        public SpawnPoint SetAll(string spawnPointId, Vec3 position = new Vec3(), float spawnRange = 1f, int maxMonsterCount = 1, bool isplayer = true)
        {
            this.SpawnPointId = spawnPointId;
            this.Position = position;
            this.SpawnRange = spawnRange;
            this.Isplayer = isplayer;
            this.MaxMonsterCount = maxMonsterCount;
            return this;
        }
        
        /// <summary>
        /// 设置生成器的唯一表示符 <see cref="string"/>.
        /// </summary>
        /// <param name="spawnPointId">生成器的位置唯一标识 <see cref="string"/>类型</param>
        /// <returns><see cref="SpawnPoint"/></returns>
        public SpawnPoint SetSpawnPointId(string spawnPointId)
        {
            this.SpawnPointId = spawnPointId;
            return this;
        }
        /// <summary>
        /// 设置生成器的生成位置 <see cref="Vec3"/>.
        /// </summary>
        /// <param name="position"><see cref="Vec3"/>生成位置数据</param>
        /// <returns><see cref="SpawnPoint"/></returns>
        public SpawnPoint SetPosition(Vec3 position)
        {
            this.Position = position;
            return this;
        }
        /// <summary>
        /// 设置生成器生成的位置是否能被玩家杀死
        /// </summary>
        /// <param name="isplayer"><see langword="true"/>允许被玩家杀死,<see langword="false"/>不允许被玩家杀死</param>
        /// <returns><see cref="SpawnPoint"/></returns>
        public SpawnPoint SetIsplayer(bool isplayer)
        {
            this.Isplayer = isplayer;
            return this;
        }
        /// <summary>
        /// 设置生成器生成的范围.
        /// </summary>
        /// <param name="spawnRange">随机索取的范围</param>
        /// <returns><see cref="SpawnPoint"/></returns>
        public SpawnPoint SetSpawnRange(float spawnRange)
        {
            this.SpawnRange = spawnRange;
            return this;
        }

        /// <summary>
        /// Replaces the empty queue created with the field. Reset needs a queue holding at least
        /// one list, since the queue's Reset calls First().
        /// </summary>
        public SpawnPoint SetMonsterProbabilityQueue(MonsterProbabilityQueue monsterProbabilityQueue)
        {
            this.MonsterProbabilityQueue = monsterProbabilityQueue;
            return this;
        }

        /// <summary>
        /// Must be called before Spawn or SpawnBoss, because both call Handle on this handler
        /// without a null check.
        /// </summary>
        public SpawnPoint SetMonsterProBabilityHandle(IMonsterProBabilityHandle monsterProBabilityHandle)
        {
            MonsterProBabilityHandle = monsterProBabilityHandle;
            return this;
        }

        /// <summary>
        /// 生成一个代理对象
        /// </summary>
        /// <remarks>
        /// 代理对象虽然持有 <see cref="MonsterComponent"/>, <see cref="PatrolComponent"/>
        /// 等普通组件对象有关怪物的组件，但是 <see cref="SpawnPoint"/> 和这些所谓的”怪物组件“并没有直接的相联系.
        /// 为了让 <see cref="SpawnPoint"/> 这个能直接发布生成怪物,<br/>
        ///  赋予 <see cref="Agent"/> 中持有的 <see cref="MonsterComponent"/>组件已经实现初始化的默认值.
        /// </remarks>
        /// <returns><see cref="Agent"/></returns>
        private Agent SpawnAgent(string troopid, Vec3 initialPosition, Vec2 initialDirection, bool isplayer = true)
        {
            // The troop id is resolved through the game's object manager, and the resulting
            // character is wrapped in a BasicBattleAgentOrigin for spawning.
            BasicCharacterObject basicCharacterObject = Game.Current.ObjectManager.GetObject<BasicCharacterObject>(troopid);
            Agent Aggent = null;
            IAgentOriginBase orgin = new BasicBattleAgentOrigin(basicCharacterObject);
            // The side flag, initial position and initial direction are passed through to
            // SpawnTroop on the mission's SpawnAgent2 behavior, and the agent it returns is handed
            // back.
            return Aggent = Mission.Current.GetMissionBehavior<SpawnAgent2>().SpawnTroop(orgin, isplayer, isMounted: false, hasClippingPlane: true, isFemale: false, clothingFromOutfitSelection: true, 1, 1, spawnAtFrontEntryPoint: true, adjustY: true, specifiedFormationUnitPosition: false, new Vec3?(initialPosition), new Vec2?(initialDirection), null);
        }

        /// <summary>
        /// 重置方法，重置已经记录化软链接产生怪物的数量
        /// </summary>
        /// <returns><see cref="SpawnPoint"/></returns>
        public SpawnPoint Reset()
        {
            // Clears both counters, re-enables spawning after StopSpawn or SpawnBoss, then rewinds
            // the queue to its first list. Nothing is spawned until Spawn is called again.
            MonsterCurrentCount = 0;
            DieCount = 0;
            IsSpawn = true;
            MonsterProbabilityQueue.Reset();
            return this;
        }
        /// <summary>
        /// 怪物死亡方法.
        /// </summary>
        public SpawnPoint MonsterDie()
        {
            // Example: with a cap of 3 and 3 alive, one death drops the count to 2 and raises
            // DieCount. Spawn then adds one agent back up to 3 if its guard passes, scaled by the
            // VictoryTimes stored from the last Spawn call.
            MonsterCurrentCount--;
            DieCount++;
            Spawn(VictoryTimes);
            return this;
        }

        /// <summary>
        /// 获取随机种子
        /// </summary>
        /// <returns>随机种子</returns>
        private static int GetRandomSeed()
        {
            // Four bytes from the cryptographic generator are read as one Int32, which may be
            // negative. This runs once, when the static ran2 shared by every SpawnPoint is
            // initialized.
            byte[] bytes = new byte[4];
            System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider();
            rng.GetBytes(bytes);
            return BitConverter.ToInt32(bytes, 0);
        }

        /// <summary>
        /// 计算随机值
        /// </summary>
        /// <param name="spawnRange">生成位置的范围</param>
        /// <returns>计算值</returns>
        private float CalculationRange(float spawnRange)
        {
            var value =  (float)0.0;
            // The offset is always a whole number, because (int) truncates toward zero and Next's
            // upper bound is exclusive. spawnRange 1 gives Next(-1, 2), so -1, 0 or 1; spawnRange
            // 2.5 gives Next(-2, 3), so -2 to 2.
            value = ran2.Next((int)-spawnRange, (int)(spawnRange + 1f));
            return value;
        } 

        /// <summary>
        /// 随机夹角
        /// </summary>
        /// <returns>返回夹角代表 Vec2</returns>
        private float Range()
        {
            var value = 0.0;
            // Next(-100, 101) yields -100..100, so the result runs from -1.00 to 1.00 in steps of
            // 0.01.
            value = (float)ran2.Next(-100 , 101);
            return (float)value / 100;
        }

        /// <summary>
        /// 生成怪物的方法.
        /// </summary>
        /// <param name="victoryTimes">玩家胜利值</param>
        /// <returns><see cref="SpawnPoint"/></returns>
        public SpawnPoint Spawn(int victoryTimes)
        {
            // Stored so MonsterDie can call Spawn again with the same value and SpawnBoss can
            // scale the boss with it.
            VictoryTimes = victoryTimes;
            InstanceZonesMonster monster = MonsterProBabilityHandle.Handle(MonsterProbabilityQueue,this);
            // Regular spawning needs three things: IsSpawn set, a cursor that differs from the
            // queue's counter, and no agent in the mission holding a BossMonsterComponent. While a
            // boss lives, neither Spawn nor MonsterDie adds monsters.
            if (IsSpawn && MonsterProbabilityQueue.currentCount != MonsterProbabilityQueue.monsterProbabilityQueueCount && Mission.Current.Agents.All(s => s.GetComponent<BossMonsterComponent>() == null))
            {
                // Fills up to the cap in a single call: with MaxMonsterCount 4 and 1 alive, three
                // agents are spawned. At or above the cap, nothing happens.
                while (MonsterCurrentCount < MaxMonsterCount)
                {
                    //设置 sp 的怪物概率数据.
                    monster = MonsterProBabilityHandle.Handle(MonsterProbabilityQueue, this);
                    // Each agent gets its own Handle result, and that monster is told which spawn
                    // point owns it.
                    monster.SetSpawnPointCurrent(this);
                    //小怪生成.-------------------------------
                    float RangeX = CalculationRange(SpawnRange); float RangeY = CalculationRange(SpawnRange);
                    //计算生成后进入的位置.
                    Vec3 SpawnPosition = new Vec3(Position.X + RangeX, Position.Y + RangeY, Position.Z, Position.w);
                    // SpawnPosition above keeps Position's height and shifts X and Y by whole-unit
                    // offsets. For example, Position (10, 5) with range 1 lands on X 9..11 and Y
                    // 4..6. For the facing, only X and Y survive AsVec2, each in -1..1, so the
                    // copied Z and w have no effect.
                    Vec3 DirectionPosition = new Vec3(Range(), Range(), Position.Z, Position.w);
                    // The monster's CharacterObjectId is the troop id looked up for the new agent.
                    Agent Monster = SpawnAgent(monster.CharacterObjectId, SpawnPosition, DirectionPosition.AsVec2, Isplayer);
                    //计算怪物的属性值.
                    monster.SetStatValues((float[])Invoke.GetFieldNotPublicPro(Monster.AgentDrivenProperties, "_statValues"));
                    //enum 设置枚举的底层数据 并且详细登记
                    foreach (var VARIABLE in
                             Enum.GetValues(typeof(DrivenProperty)))
                    {
                        // Only DrivenProperty values 0..85 are written. Each is the stat read from
                        // the new agent's _statValues, multiplied by 1 + 0.05 per victory, so
                        // VictoryTimes 4 turns a base of 100 into 120. Properties are refreshed
                        // after every write.
                        if ((int)VARIABLE < 86 && (int)VARIABLE >= 0)
                        {
                            //Agent.AgentDrivenProperties.SetProperty index（枚举的底层值）.
                            Monster.SetAgentDrivenPropertyValueFromConsole((DrivenProperty)VARIABLE, monster.StatValues[(int)VARIABLE] * (1 + VictoryTimes * 0.05f));
                            //属性刷新
                            Monster.UpdateCustomDrivenProperties();
                        }
                    }
                    //生成怪物的方法.-------------
                    Monster.OnAgentHealthChanged += monster.OnAgentHealthChanged;
                    // Health changes on the agent and its mount are forwarded to the monster
                    // object, and SelfAgent links the monster back to its agent. This all happens
                    // before MonsterComponent and PatrolComponent are attached.
                    Monster.OnMountHealthChanged += monster.OnMountHealthChanged;
                    monster.SelfAgent = Monster;
                    //添加怪物组件.
                    Monster.AddComponent(new MonsterComponent(Monster, monster));
                    //添加巡逻组件.
                    Monster.AddComponent(new PatrolComponent(Monster, monster));
                    
                    // Counted only after the agent is fully set up; MonsterDie decrements the same
                    // counter.
                    MonsterCurrentCount++;
                }
            }

            return this;
        }

        /// <summary>
        /// 生成Boss的方法
        /// </summary>
        /// <returns></returns>
        public SpawnPoint SpawnBoss()
        {
            // Allows at most one boss at a time: nothing happens while any agent already holds a
            // BossMonsterComponent.
            if(Mission.Current.Agents.All(s=>s.GetComponent<BossMonsterComponent>() == null))
                {
                    // Regular spawning is switched off first, so later Spawn and MonsterDie calls
                    // add nothing until Reset.
                    IsSpawn = false;
                    InstanceZonesMonster monster = MonsterProBabilityHandle.Handle(MonsterProbabilityQueue,this);
                    monster.SetSpawnPointCurrent(this);
                    //计算生成后进入的位置.
                    float PositionX = 0f; float PositionY = 0f;
                    // Next(0, 4) returns 0 to 3, choosing one of four diagonal offsets of 20 on
                    // both axes. For example, case 2 puts the boss at the main agent's X + 20, Y -
                    // 20.
                    switch (ran2.Next(0,4))
                    {
                      case 0 :
                          PositionX = 20; PositionY = 20; break;
                      case 1 :
                          PositionX = -20; PositionY = -20; break;
                      case 2 :
                          PositionX = 20; PositionY = -20; break;
                      case 3 :
                          PositionX = -20; PositionY = 20; break;
                    }
                    
                    // The boss is placed relative to Agent.Main, which must exist, not relative to
                    // this spawn point. This local Position hides the property, so the facing line
                    // reads this.Position explicitly.
                    Vec3 Position = new Vec3(Agent.Main.Position.X + PositionX, Agent.Main.Position.Y + PositionY, Agent.Main.Position.Z, Agent.Main.Position.w);
                    Vec3 DirectionPosition = new Vec3(Range(), Range(), this.Position.Z, this.Position.w);
                    Agent Monster = SpawnAgent(monster.CharacterObjectId, Position, DirectionPosition.AsVec2, Isplayer);
                    // Scaled like regular monsters using the stored VictoryTimes, which is 0
                    // (factor 1) if Spawn has never been called.
                    monster.SetStatValues((float[])Invoke.GetFieldNotPublicPro(Monster.AgentDrivenProperties, "_statValues"));
                    foreach (var VARIABLE in
                             Enum.GetValues(typeof(DrivenProperty)))
                    {
                        if ((int)VARIABLE < 86 && (int)VARIABLE >= 0)
                        {
                            //Agent.AgentDrivenProperties.SetProperty index（枚举的底层值）.
                            Monster.SetAgentDrivenPropertyValueFromConsole((DrivenProperty)VARIABLE, monster.StatValues[(int)VARIABLE] * (1 + VictoryTimes * 0.05f));
                            //属性刷新
                            Monster.UpdateCustomDrivenProperties();
                        }
                    }
                    //生成怪物的方法.
                    Monster.OnAgentHealthChanged += monster.OnAgentHealthChanged;
                    Monster.OnMountHealthChanged += monster.OnMountHealthChanged;
                    // The boss gets BossMonsterComponent in place of PatrolComponent and is not
                    // counted in MonsterCurrentCount.
                    monster.SelfAgent = Monster;
                    //添加怪物组件.
                    Monster.AddComponent(new MonsterComponent(Monster, monster));
                    //添加Boss组件.
                    Monster.AddComponent(new BossMonsterComponent(Monster));
                }

            return this;
        }
    }
}
