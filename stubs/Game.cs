// Stand-in for the game: the types and members the plug-in and its host call, over a small roster.
using Milkstone.Logic.Buffs;
using Milkstone.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Networking;

public enum Teams { Investigator, Cultist }

public enum LightstickColors { Red, Green, Blue, Yellow, Orange, Purple, Pink, Cyan, White, Magenta }

public class ClothingDefinition
{
    public string CharacterId;
    public string Name;
}

public class SurvivorClothingDefinition : ClothingDefinition
{
}

public class FlashlightDefinition
{
    public string Name;
    public int ColorVariations;
}

public class CharacterDefinition
{
    public string Id;
    public Teams Team;
    public List<ClothingDefinition> Clothings;

    public CharacterDefinition(string id, Teams team)
    {
        Id = id;
        Team = team;
        Clothings = new[] { "Coat", "Suit" }.Select(name => (ClothingDefinition)new SurvivorClothingDefinition { CharacterId = id, Name = id + " " + name }).ToList();
    }
}

public class SurvivorDefinition : CharacterDefinition
{
    public SurvivorDefinition(string id) : base(id, Teams.Investigator)
    {
    }
}

public class PlayerProgressManager
{
    public static PlayerProgressManager Instance { get; } = new PlayerProgressManager();
    public int PlayerLevel = 1;
}

public static class CharacterManager
{
    public static readonly List<CharacterDefinition> Characters = new List<CharacterDefinition>
    {
        new SurvivorDefinition("Ada"), new SurvivorDefinition("Boris"), new SurvivorDefinition("Clara"),
        new SurvivorDefinition("Dmitri"), new SurvivorDefinition("Edith"), new SurvivorDefinition("Felix"),
        new CharacterDefinition("Zealot", Teams.Cultist), new CharacterDefinition("Priest", Teams.Cultist)
    };
    private static readonly FlashlightDefinition[] Flashlights =
    {
        new FlashlightDefinition { Name = "Pocket", ColorVariations = 2 },
        new FlashlightDefinition { Name = "Lantern", ColorVariations = 4 }
    };

    public static SurvivorDefinition GetSurvivor(string characterId)
    {
        return Characters.OfType<SurvivorDefinition>().First(c => c.Id == characterId);
    }

    // A random character of the team, never one in the taken list; null when none is left.
    public static CharacterDefinition GetRandomCharacter(Teams team, List<CharacterDefinition> taken, int playerLevel)
    {
        List<CharacterDefinition> free = Characters.Where(c => c.Team == team && !taken.Contains(c)).ToList();
        return free.Count == 0 ? null : free[GameMath.Random.Next(free.Count)];
    }

    public static ClothingDefinition GetRandomClothing(CharacterDefinition character, int playerLevel)
    {
        return character.Clothings[GameMath.Random.Next(character.Clothings.Count)];
    }

    public static FlashlightDefinition RandomFlashlight(int playerLevel)
    {
        return Flashlights[GameMath.Random.Next(Flashlights.Length)];
    }
}

public class PlayerSpawnData
{
    private byte id;
    private int level;
    private ClothingDefinition clothing;
    private FlashlightDefinition flashlight;
    private int flashlightColor;
    private Teams team;
    private LightstickColors lightstickColor;
    private byte spawnPoint;

    public PlayerSpawnData(byte id, int level, ClothingDefinition clothing, FlashlightDefinition flashlight, int flashlightColor, Teams team, LightstickColors lightstickColor, int spawnPoint)
    {
        this.id = id;
        this.level = level;
        this.clothing = clothing;
        this.flashlight = flashlight;
        this.flashlightColor = flashlightColor;
        this.team = team;
        this.lightstickColor = lightstickColor;
        this.spawnPoint = (byte)spawnPoint;
    }

    public override string ToString()
    {
        return $"id {id} {team} {clothing.CharacterId} ({clothing.Name}) flashlight {flashlight.Name} colour {flashlightColor} lightstick {lightstickColor} spawn {spawnPoint}";
    }
}

public class StartGameMessage : MessageBase
{
    private List<PlayerSpawnData> spawnList;

    public StartGameMessage(List<PlayerSpawnData> spawnList)
    {
        this.spawnList = spawnList;
    }
}

public class MilkNetworkManager : MonoBehaviour
{
    public readonly List<MessageBase> Sent = new List<MessageBase>();

    // Not inlined, so that a patch on it always runs.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void StartGame(MessageBase messageToSend)
    {
        Sent.Add(messageToSend);
    }
}

public class SurvivorController
{
    public bool IsBot;
}

public class SurvivorData
{
    public readonly BuffableFloat Bravery = new BuffableFloat(5f);
    public readonly BuffableFloat Endurance = new BuffableFloat(100f);
    public readonly BuffableFloat Exploration = new BuffableFloat(3f);
    public readonly BuffableFloat FlashlightBattery = new BuffableFloat(120f);
    public readonly BuffableFloat FlashlightRange = new BuffableFloat(12f);
    public readonly BuffableFloat Speed = new BuffableFloat(4.5f);
    public readonly BuffableFloat Stealth = new BuffableFloat(2f);
    public readonly BuffableFloat Vitality = new BuffableFloat(3f);

    [MethodImpl(MethodImplOptions.NoInlining)]
    public SurvivorData(SurvivorController controller, SurvivorClothingDefinition clothing, FlashlightDefinition flashlight)
    {
    }
}

namespace Milkstone.Utils
{
    public static class GameMath
    {
        public static readonly System.Random Random = new System.Random();
    }
}

namespace Milkstone.Logic.Buffs
{
    public enum BuffTypes { MultiplierPercent }

    public class BuffFloat
    {
        public readonly BuffTypes Type;
        public readonly float Amount;

        public BuffFloat(BuffTypes type, float amount)
        {
            Type = type;
            Amount = amount;
        }
    }

    // A stat: its base value times each MultiplierPercent buff it holds.
    public class BuffableFloat
    {
        public readonly float BaseValue;
        private readonly List<BuffFloat> buffs = new List<BuffFloat>();

        public BuffableFloat(float baseValue)
        {
            BaseValue = baseValue;
        }

        public float Value => buffs.Where(b => b.Type == BuffTypes.MultiplierPercent).Aggregate(BaseValue, (value, b) => value * b.Amount);

        public void AddBuff(BuffFloat buff)
        {
            buffs.Add(buff);
        }
    }
}
