/*
 * The host's part: loads the plug-in as the BepInEx loader does, starts a match as the game does with
 * the players named on the command line (Team:Character), prints every entry that was sent and the
 * stats of each investigator's survivor. Entries past the given players are the plug-in's bots.
 */
using BetterInvestigatorAI;
using HarmonyLib;
using Milkstone.Logic.Buffs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public static class Host
{
    public static Plugin Load()
    {
        Plugin plugin = (Plugin)Activator.CreateInstance(typeof(Plugin), true);
        typeof(Plugin).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(plugin, null);
        return plugin;
    }

    public static List<PlayerSpawnData> StartMatch(string[] players)
    {
        List<PlayerSpawnData> spawnList = new List<PlayerSpawnData>();
        for (int i = 0; i < players.Length; i++)
        {
            string[] player = players[i].Split(':');
            CharacterDefinition character = CharacterManager.Characters.First(c => c.Id == player[1]);
            spawnList.Add(new PlayerSpawnData((byte)i, 1000, CharacterManager.GetRandomClothing(character, 1), CharacterManager.RandomFlashlight(1), 0, Enum.Parse<Teams>(player[0]), LightstickColors.Red, i));
        }
        MilkNetworkManager manager = new MilkNetworkManager();
        manager.StartGame(new StartGameMessage(spawnList));
        return Get<List<PlayerSpawnData>>(manager.Sent.Single(), "spawnList");
    }

    public static SurvivorData CreateSurvivor(PlayerSpawnData entry, bool bot)
    {
        return new SurvivorData(new SurvivorController { IsBot = bot }, Get<SurvivorClothingDefinition>(entry, "clothing"), Get<FlashlightDefinition>(entry, "flashlight"));
    }

    public static T Get<T>(object instance, string field)
    {
        return Traverse.Create(instance).Field<T>(field).Value;
    }

    public static void Main(string[] args)
    {
        Load();
        List<PlayerSpawnData> sent = StartMatch(args);
        for (int i = 0; i < sent.Count; i++)
        {
            Console.WriteLine(sent[i]);
            if (Get<Teams>(sent[i], "team") != Teams.Investigator) continue;
            SurvivorData survivor = CreateSurvivor(sent[i], i >= args.Length);
            Console.WriteLine("  " + string.Join(", ", typeof(SurvivorData).GetFields().Select(f => f.Name + " " + ((BuffableFloat)f.GetValue(survivor)).Value)));
        }
    }
}
