/*
 * Builds spawn entries for computer-controlled investigators by calling the game's PlayerSpawnData
 * constructor through reflection. Create picks a random character, clothing and flashlight for
 * each bot. It returns the boxed entries for the caller to append to the match's spawn list.
 */
using Milkstone.Utils;
using HarmonyLib;
using System.Collections.Generic;
using System.Reflection;

namespace BetterInvestigatorAI
{
    public static class AI
    {
        /// <summary>
        /// Resolved once by type name against an eight-parameter signature; the argument array in
        /// Create must follow this exact order and these types.
        /// </summary>
        private static readonly ConstructorInfo PlayerSpawnData = AccessTools.TypeByName("PlayerSpawnData").GetConstructor(new[] { typeof(byte), typeof(int), typeof(ClothingDefinition), typeof(FlashlightDefinition), typeof(int), typeof(Teams), typeof(LightstickColors), typeof(int) });

        public static List<object> Create(List<CharacterDefinition> players, int investigators, int spawn)
        {
            List<object> investigatorList = new List<object>();
            for (int i = 0; i < investigators; i++)
            {
                CharacterDefinition character = CharacterManager.GetRandomCharacter(Teams.Investigator, players, PlayerProgressManager.Instance.PlayerLevel);
                ClothingDefinition clothing = CharacterManager.GetRandomClothing(character, PlayerProgressManager.Instance.PlayerLevel);
                FlashlightDefinition flashlight = CharacterManager.RandomFlashlight(PlayerProgressManager.Instance.PlayerLevel);
                int flashlightColor = GameMath.Random.Next(flashlight.ColorVariations);
                // Appending to the caller's list means each later GetRandomCharacter call in this
                // loop receives the characters already chosen.
                players.Add(character);
                // Bot i gets id 101 + i, so the first bot is 101; the byte cast wraps once i
                // exceeds 154. Spawn points continue after the humans: with spawn = 2, bots get 2,
                // 3, 0, 1.
                investigatorList.Add(PlayerSpawnData.Invoke(new object[] { (byte)(101 + i), 1000, clothing, flashlight, flashlightColor, Teams.Investigator, (LightstickColors)GameMath.Random.Next(10), (spawn + i) % 4 }));
            }
            return investigatorList;
        }
    }
}
