// Stands in for the game's screen side (its engine, text labels and catch screen): what the plug-ins call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using GameData.Domains;
using GameData.Domains.Mod;
using TMPro;
using UnityEngine;

namespace FrameWork.ModSystem
{
    public static class ModManager
    {
        // The player's settings, the same that the game-data side reads.
        public static bool GetSetting<T>(string modId, string key, ref T value) => DomainManager.Mod.GetSetting(modId, key, ref value);
    }
}

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public struct Color
    {
        public float r, g, b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }
    }

    public class Transform
    {
    }
}

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        Center,
    }

    public class TextMeshProUGUI
    {
        public string text;
        public Color color;
        public TextAlignmentOptions alignment;
    }
}

namespace GameData.Utilities
{
    public static class Utils_Random
    {
        // A weighted draw: each value is the weight of its key.
        public static short GetRandomResult(Dictionary<short, int> weights)
        {
            int roll = Random.Shared.Next(weights.Values.Sum());
            foreach (var (key, weight) in weights)
                if ((roll -= weight) < 0)
                    return key;
            throw new ArgumentException("Nothing to draw from.");
        }
    }
}

namespace GameData.GameDataBridge
{
    public static class GameDataBridge
    {
        // Hands a call to the game-data side; domain 16 (mods), method 3 stores a mod's data.
        public static void AddMethodCall(int listenerId, ushort domainId, ushort methodId, string modId, string key, bool isArchive, SerializableModData data)
        {
            if (domainId != 16 || methodId != 3)
                throw new NotSupportedException($"Domain {domainId}, method {methodId}");
            DomainManager.Mod.SetSerializableModData(modId, key, isArchive, data);
        }
    }
}

public enum ECricketPartsType
{
    Wing,
    Courler2,
    Courler3,
    Courler4,
    Courler5,
    Courler6,
    Courler7,
    King,
}

public static class GameObjectCreationUtils
{
    public static TextMeshProUGUI UGUICreateTMPText(Transform parent, string name, float x, float y, float width, float height, int fontSize) => new();
}

public class Colors
{
    public static readonly Colors Instance = new();

    // One colour for each grade, 0 to 9.
    public readonly Color[] GradeColors = Enumerable.Range(0, 10).Select(i => new Color(i / 9f, 0.5f, 1 - i / 9f)).ToArray();
}

public class Refers
{
    public Transform transform = new();
    public List<string> Names = new();
    public List<object> Objects = new();

    public T CGet<T>(string name) => (T)Objects[Names.IndexOf(name)];
}

public class UI_CatchCricket
{
    public class CricketPlaceInfo
    {
        public Refers PlaceRefers;
        public sbyte CricketLevel;
        public short CricketColorId;
        public short CricketPartsId;
        public int SingPitch;
        public int SingLevel;
        public int SingCount;
    }

    // Harmony hands these to the plug-ins' postfixes by name.
    private CricketPlaceInfo[] _catchPlaceList;
    private int _luckPoint;

    public UI_CatchCricket(CricketPlaceInfo[] catchPlaceList, int luckPoint)
    {
        _catchPlaceList = catchPlaceList;
        _luckPoint = luckPoint;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void InitCatchPlace()
    {
        foreach (CricketPlaceInfo place in _catchPlaceList)
            place.PlaceRefers = new Refers();
    }

    // The spot's cricket sings once: a pitch, a volume, and one sing fewer left.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateCricketSing(CricketPlaceInfo place)
    {
        place.SingPitch = Random.Shared.Next(1, 100);
        place.SingLevel = Random.Shared.Next(1, 100);
        place.SingCount--;
    }
}
