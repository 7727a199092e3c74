using Milkstone.Logic.Buffs;

namespace BetterInvestigatorAI.Postfixes
{
    public static class SurvivorData
    {
        /// <summary>
        /// __0 is the constructor's first argument, the SurvivorController; human-controlled
        /// survivors return without any change.
        /// </summary>
        public static void Constructor(SurvivorController __0, global::SurvivorData __instance)
        {
            if (!__0.IsBot) return;

            // Default difficulty 2 keeps the multiplier at 1.0; 0 gives 0.85, 1 gives 0.95, 3
            // gives 1.125, and any other value also stays at 1.0.
            float multiplier = 1f;
            if (Plugin.instance.difficulty.Value == 0) multiplier -= .15f;
            if (Plugin.instance.difficulty.Value == 1) multiplier -= .05f;
            if (Plugin.instance.difficulty.Value == 3) multiplier += .125f;

            // A single buff instance is added to all eight stats below.
            BuffFloat multiplierPercentBuff = new BuffFloat(BuffTypes.MultiplierPercent, multiplier);
            __instance.Bravery.AddBuff(multiplierPercentBuff);
            __instance.Endurance.AddBuff(multiplierPercentBuff);
            __instance.Exploration.AddBuff(multiplierPercentBuff);
            __instance.FlashlightBattery.AddBuff(multiplierPercentBuff);
            __instance.FlashlightRange.AddBuff(multiplierPercentBuff);
            __instance.Speed.AddBuff(multiplierPercentBuff);
            __instance.Stealth.AddBuff(multiplierPercentBuff);
            __instance.Vitality.AddBuff(multiplierPercentBuff);
        }
    }
}
