/*
 * Turns hits on tagged trees and rocks in gathering scenes into wood and stone for the player. A
 * Harmony prefix on Mission.OnEntityHit reads the entity's remaining yield from
 * GameResourcesData.instance.EntityNumbers and pays out according to the tool used and the yield
 * left. It then shows a green message and writes the reduced yield back. Once the yield drops
 * below one, it instead grants a 5-unit bonus, forgets the entity and removes its root from the
 * scene. The prefix returns void, so the game's own OnEntityHit still runs after it.
 */
using HarmonyLib;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;

namespace BaseOverhaul.HarmonyChanges
{
    [HarmonyPatch(typeof(TaleWorlds.MountAndBlade.Mission))]
    public static class HarmonyEntityHit
    {
        [HarmonyPrefix]
        [HarmonyPatch("OnEntityHit")]
        public static void OnEntityHitPostfix(GameEntity entity, Agent attackerAgent, int inflictedDamage, DamageTypes damageType, Vec3 impactPosition, Vec3 impactDirection, in MissionWeapon weapon)
        {
            // Only scenes whose name contains one of these substrings are handled; every other
            // mission hit passes through untouched.
            if (Mission.Current != null && (Mission.Current.SceneName.Contains("zaltavo_scene_gather") || Mission.Current.SceneName.Contains("selfsettlement_resource")))
            {
                string tipMsg = "";
                // Stays zero for entities not tracked in EntityNumbers, which sends tool hits into
                // the last, one-unit branch.
                int health = 0;
                int entityLevel = 0;
                if (GameData.GameResourcesData.instance != null)
                {
                    if (GameData.GameResourcesData.instance.EntityNumbers != null)
                    {
                        if (GameData.GameResourcesData.instance.EntityNumbers.ContainsKey(entity))
                        {
                            GameData.GameResourcesData.instance.EntityNumbers.TryGetValue(entity, out health);
                        }
                    }
                }

                // 玩家采集装备了伐木工具的树
                if (entity != null && entity.HasTag("Zaltavo_tree_000") && attackerAgent == Agent.Main && weapon.Item != null && weapon.Item.StringId.Contains("fct_gather_axe"))
                {
                    // Example: with 5 left, an axe hit gives 3 wood and leaves 2. The next hit
                    // takes the greater-than-1 branch, giving 2 wood and leaving 0, and the
                    // depletion step then adds 5 more, for 10 wood in all.
                    if (health > 2)
                    {
                        tipMsg = new TextObject("{=strOnEntityHitPostfix001} 3 wood").ToString();
                        health -= 3;
                        GameData.GameResourcesData.instance.PlayerTree += 3;
                    }
                    else if (health > 1)
                    {
                        tipMsg = new TextObject("{=strOnEntityHitPostfix002} 2 wood").ToString();
                        GameData.GameResourcesData.instance.PlayerTree += health;
                        health -= health;
                    }
                    else
                    {
                        // Reached with 1 or 0 left; it still pays 1 wood even for an untracked
                        // entity whose health is 0.
                        tipMsg = new TextObject("{=strOnEntityHitPostfix003} 1 wood").ToString();
                        GameData.GameResourcesData.instance.PlayerTree++;
                        health -= health;
                    }
                }
                else if (entity != null && entity.HasTag("Zaltavo_tree_000") && attackerAgent == Agent.Main && weapon.Item != null)
                {
                    tipMsg = new TextObject("{=strOnEntityHitPostfix004}1 wood").ToString();
                    GameData.GameResourcesData.instance.PlayerTree++;
                    if (health > 0) health--;
                }

                // 玩家采集装备了采矿工具的石头
                if (entity != null && entity.HasTag("Zaltavo_rock_000") && attackerAgent == Agent.Main && weapon.Item != null && weapon.Item.StringId.Contains("fct_gather_pickaxe"))
                {
                    if (health > 2)
                    {
                        tipMsg = new TextObject("{=strOnEntityHitPostfix005}3 stone").ToString();
                        health -= 3;
                        GameData.GameResourcesData.instance.PlayerRock+=3;
                    }
                    else if (health > 1)
                    {
                        tipMsg = new TextObject("{=strOnEntityHitPostfix006}2 stone").ToString();
                        GameData.GameResourcesData.instance.PlayerRock+=health;
                        health -= health;

                    }
                    else
                    {
                        tipMsg = new TextObject("{=strOnEntityHitPostfix007}1 stone").ToString();
                        GameData.GameResourcesData.instance.PlayerRock++;
                        health -= health;
                    }
                }
                else if (entity != null && entity.HasTag("Zaltavo_rock_000") && attackerAgent == Agent.Main && weapon.Item != null)
                {
                    tipMsg = new TextObject("{=strOnEntityHitPostfix008}1 stone").ToString();
                    GameData.GameResourcesData.instance.PlayerRock++;
                    if (health > 0) health--;
                }

                // The message choice depends on whether an item was held, not on who attacked, so
                // a non-player hit with a weapon still shows the acquire message with an empty
                // amount.
                if (weapon.Item != null && entity != null && (entity.HasTag("Zaltavo_tree_000") || entity.HasTag("Zaltavo_rock_000")))
                {
                    TextObject tipText = new TextObject("{=strOnEntityHitPostfix009}You acquire ");
                    TextObject tipText2 = new TextObject("{=strOnEntityHitPostfix010}!");
                    InformationManager.DisplayMessage(new InformationMessage(tipText + tipMsg + tipText2, Colors.Green));
                }
                else if (entity != null && (entity.HasTag("Zaltavo_tree_000") || entity.HasTag("Zaltavo_rock_000")))
                {
                    // With no item nothing is paid, and a tracked entity keeps its yield when it
                    // is written back below.
                    TextObject tipText = new TextObject("{=strOnEntityHitPostfix011}You can't acquire resource with you bare hands!");
                    InformationManager.DisplayMessage(new InformationMessage(tipText.ToString(), Colors.Green));
                }
                // 采集资源完毕后
                if (GameData.GameResourcesData.instance.EntityNumbers.ContainsKey(entity))
                {
                    if (health < 1)
                    {
                        if (entity.HasTag("Zaltavo_rock_000"))
                        {
                            GameData.GameResourcesData.instance.PlayerRock += 5;
                            TextObject tipText3 = new TextObject("{=strOnEntityHitPostfix012}You mined all of the stone! You get 5 stones!");
                            InformationManager.DisplayMessage(new InformationMessage(tipText3.ToString(), Colors.Green));
                        }
                        else if (entity.HasTag("Zaltavo_tree_000"))
                        {
                            GameData.GameResourcesData.instance.PlayerTree += 5;
                            TextObject tipText4 = new TextObject("{=strOnEntityHitPostfix013}You chopped down the tree! You get 5 wood!");
                            InformationManager.DisplayMessage(new InformationMessage(tipText4.ToString(), Colors.Green));
                        }
                        // The dictionary entry goes first, then the entity's root object is
                        // removed from the scene, taking the whole object rather than only the hit
                        // child entity.
                        GameData.GameResourcesData.instance.EntityNumbers.Remove(entity);
                        entity.Root.Remove(1);
                    }
                    else
                    {
                        // Saves the reduced yield so the next hit starts from it.
                        GameData.GameResourcesData.instance.EntityNumbers[entity] = health;
                    }
                }
            }

        }

    }
}
