// One class, so the tests run in turn against the plug-in that the host loads once.
using BetterInvestigatorAI;
using HarmonyLib;
using Milkstone.Logic.Buffs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Networking;
using Xunit;

public class PluginTests
{
    private const string ConfigPath = "BepInEx/config/com.dalrobex.betterinvestigatorai.cfg";
    /// <summary>
    /// Deleting the file before loading makes every Bind miss and append its default. Field
    /// initialisers run in textual order, so Loaded exists before BoundAtStart reads it.
    /// </summary>
    private static readonly Plugin Loaded = LoadWithoutConfig();
    // Taken before other tests change the values.
    private static readonly int[] BoundAtStart = { Loaded.difficulty.Value, Loaded.slots.Value };

    private static Plugin LoadWithoutConfig()
    {
        if (File.Exists(ConfigPath))
            File.Delete(ConfigPath);
        return Host.Load();
    }

    /// <summary>
    /// This type has a private spawnList of the same name but is not a StartGameMessage.
    /// </summary>
    private class OtherMessage : MessageBase
    {
        private List<PlayerSpawnData> spawnList = new List<PlayerSpawnData>();
    }

    [Fact]
    public void StartBindsDefaultsAndInstallsBothPatches()
    {
        // The values 2 for difficulty and 4 for slots are the defaults bound when no file existed.
        Assert.Equal(new[] { 2, 4 }, BoundAtStart);
        Assert.Contains("## 0 = Easy, 1 = Normal, 2 = Hard, 3 = Nightmare", File.ReadAllText(ConfigPath));
        // The owner of each patch is the plug-in's Harmony id, which equals its GUID. Single also
        // requires exactly one prefix on StartGame and exactly one postfix on the SurvivorData
        // constructor.
        Assert.Equal("com.dalrobex.betterinvestigatorai", Harmony.GetPatchInfo(typeof(MilkNetworkManager).GetMethod("StartGame")).Prefixes.Single().owner);
        Assert.Equal("com.dalrobex.betterinvestigatorai", Harmony.GetPatchInfo(typeof(SurvivorData).GetConstructors().Single()).Postfixes.Single().owner);

        // An edited file is read at the next start.
        File.WriteAllText(ConfigPath, File.ReadAllText(ConfigPath).Replace("Slots = 4", "Slots = 6"));
        // Awake is not called here, so the edited value shows only because the entries are bound
        // while the plug-in is constructed.
        Plugin next = (Plugin)Activator.CreateInstance(typeof(Plugin), true);
        Assert.Equal(6, next.slots.Value);
        Assert.Equal(2, next.difficulty.Value);
    }

    [Fact]
    public void BotsFillTheFreeInvestigatorSlots()
    {
        // All tests share Loaded, so the slot count is set again in case another test changed it.
        Loaded.slots.Value = 4;
        List<PlayerSpawnData> sent = Host.StartMatch(new[] { "Investigator:Ada", "Cultist:Zealot", "Investigator:Boris" });

        // Three humans keep ids 0 to 2, and two of them are investigators, so two bots fill the
        // four slots as 101 and 102. The investigators get spawn points 0 to 3 in turn, while the
        // cultist keeps the 1 it was sent with.
        Assert.Equal(new byte[] { 0, 1, 2, 101, 102 }, sent.Select(p => Host.Get<byte>(p, "id")));
        Assert.Equal(new byte[] { 0, 1, 1, 2, 3 }, sent.Select(p => Host.Get<byte>(p, "spawnPoint")));
        Assert.Equal(Teams.Cultist, Host.Get<Teams>(sent[1], "team"));
        List<PlayerSpawnData> investigators = sent.Where(p => Host.Get<Teams>(p, "team") == Teams.Investigator).ToList();
        // The bots take characters that no human in the list has picked.
        Assert.Equal(4, investigators.Select(p => Host.Get<ClothingDefinition>(p, "clothing").CharacterId).Distinct().Count());
    }

    [Fact]
    public void NoBotsWhenHumansFillTheSlotsOrForOtherMessages()
    {
        Loaded.slots.Value = 4;
        List<PlayerSpawnData> sent = Host.StartMatch(new[] { "Investigator:Ada", "Investigator:Boris", "Investigator:Clara", "Investigator:Dmitri", "Investigator:Edith" });
        // Five humans exceed four slots, so no bot is added, and the fifth investigator's spawn
        // point comes back to 0.
        Assert.Equal(new byte[] { 0, 1, 2, 3, 0 }, sent.Select(p => Host.Get<byte>(p, "spawnPoint")));

        OtherMessage other = new OtherMessage();
        new MilkNetworkManager().StartGame(other);
        Assert.Empty(Host.Get<List<PlayerSpawnData>>(other, "spawnList"));
    }

    /// <summary>
    /// Difficulty 7 lies outside 0 to 3, and its stats are left unchanged.
    /// </summary>
    [Theory]
    [InlineData(0, 0.85)]
    [InlineData(1, 0.95)]
    [InlineData(3, 1.125)]
    [InlineData(7, 1.0)]
    public void BotStatsFollowDifficulty(int difficulty, double multiplier)
    {
        Loaded.difficulty.Value = difficulty;
        PlayerSpawnData entry = Host.StartMatch(new[] { "Investigator:Ada" })[0];
        foreach (var (bot, expected) in new[] { (true, multiplier), (false, 1.0) })
        {
            SurvivorData survivor = Host.CreateSurvivor(entry, bot);
            List<BuffableFloat> stats = typeof(SurvivorData).GetFields().Select(f => (BuffableFloat)f.GetValue(survivor)).ToList();
            Assert.Equal(8, stats.Count);
            // The comparison is to four decimals because float products are not exact. For
            // example, Speed 4.5 at difficulty 0 should read 3.825.
            Assert.All(stats, stat => Assert.Equal(stat.BaseValue * expected, stat.Value, 4));
        }
    }
}
