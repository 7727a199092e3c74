/*
 * Plugin entry point that binds two settings in its constructor. Awake stores the instance in a
 * static field and installs a prefix on the network manager's StartGame and a postfix on a
 * three-argument SurvivorData constructor. Both patches read settings through that static
 * instance, so it is assigned before patching.
 */
using BetterInvestigatorAI.Prefixes;
using BetterInvestigatorAI.Postfixes;
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using System.Reflection;

namespace BetterInvestigatorAI
{
    [BepInPlugin("com.dalrobex.betterinvestigatorai", "Better Investigator AI", "1.0.0")]
    public class Plugin : BaseUnityPlugin
    {
        internal readonly ConfigEntry<int> difficulty;
        private readonly Harmony harmony;
        internal static Plugin instance;
        internal readonly ConfigEntry<int> slots;

        private void Awake()
        {
            instance = this;
            harmony.Patch(typeof(MilkNetworkManager).GetMethod("StartGame"), new HarmonyMethod(typeof(Prefixes.MilkNetworkManager).GetMethod("StartGame")));
            harmony.Patch(typeof(SurvivorData).GetConstructor(new[] { typeof(SurvivorController), typeof(SurvivorClothingDefinition), typeof(FlashlightDefinition) }), null, new HarmonyMethod(typeof(Postfixes.SurvivorData).GetMethod("Constructor")));
        }

        private Plugin()
        {
            difficulty = Config.Bind("Investigator", "Difficulty", 2, "0 = Easy, 1 = Normal, 2 = Hard, 3 = Nightmare");
            // The Harmony id reuses the plugin GUID from the BepInPlugin attribute.
            harmony = new Harmony(Info.Metadata.GUID);
            // Counts humans too: bots fill only the difference between this value and the human
            // investigators present.
            slots = Config.Bind("Investigator", "Slots", 4, "The amount of slots that are available to be filled with AI. Values over 4 may cause unexpected behaviour.");
        }
    }
}
