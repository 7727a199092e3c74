/*
 * A Harmony prefix that runs before the network manager sends a message. Only a StartGameMessage
 * is changed; any other message type passes through untouched. It reads the message's private
 * spawn list by reflection, gives human investigators sequential spawn points and counts them. It
 * then appends bots from AI.Create until the configured slot total is reached. The prefix returns
 * void, so the original StartGame still runs and sends the enlarged list.
 */
using HarmonyLib;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Networking;

namespace BetterInvestigatorAI.Prefixes
{
    public static class MilkNetworkManager
    {
        public static void StartGame(MessageBase messageToSend)
        {
            Type startGameMessageType = AccessTools.TypeByName("StartGameMessage");
            if (messageToSend.GetType() == startGameMessageType)
            {
                // The list's Add, Count and indexer are resolved from its runtime type, since the
                // list is only reachable as an object here.
                object spawnList = startGameMessageType.GetField("spawnList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(messageToSend);
                Type spawnListType = spawnList.GetType();
                MethodInfo Add = spawnListType.GetMethod("Add");
                MethodInfo GetCount = spawnListType.GetProperty("Count").GetGetMethod();
                PropertyInfo GetSpawn = spawnListType.GetProperty("Item");
                int count = (int)GetCount.Invoke(spawnList, null);
                Type spawnDataType = AccessTools.TypeByName("PlayerSpawnData");
                FieldInfo clothing = spawnDataType.GetField("clothing", BindingFlags.NonPublic | BindingFlags.Instance);
                FieldInfo team = spawnDataType.GetField("team", BindingFlags.NonPublic | BindingFlags.Instance);
                FieldInfo spawnPoint = spawnDataType.GetField("spawnPoint", BindingFlags.NonPublic | BindingFlags.Instance);
                List<CharacterDefinition> players = new List<CharacterDefinition>();
                byte spawnIndex = 0;
                int humans = 0;
                for (int i = 0; i < count; i++)
                {
                    object p = GetSpawn.GetValue(spawnList, new object[] { i });
                    // Entries for other teams are left with their original spawn points and are
                    // not counted.
                    if ((Teams)team.GetValue(p) == Teams.Investigator)
                    {
                        SurvivorDefinition character = CharacterManager.GetSurvivor(((ClothingDefinition)clothing.GetValue(p)).CharacterId);
                        players.Add(character);
                        // Humans get points 0, 1, 2, 3, then wrap to 0; AI.Create uses the same
                        // modulo 4.
                        spawnPoint.SetValue(p, spawnIndex);
                        spawnIndex++;
                        spawnIndex %= 4;
                        humans++;
                    }
                }
                // With Slots 4 and 3 humans, one bot is added starting at spawn point 3; if humans
                // meet or exceed Slots, no bots are added.
                int slotsLeft = Plugin.instance.slots.Value - humans;
                if (slotsLeft > 0)
                {
                    List<object> investigators = AI.Create(players, slotsLeft, humans);
                    for (int i = 0; i < investigators.Count; i++)
                    {
                        Add.Invoke(spawnList, new[] { investigators[i] });
                    }
                }
            }
        }
    }
}
