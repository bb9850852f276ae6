// The game's part, and no more: the mod loader, a game with the player's luck points, the catch
// screen and the catch. The start and the tests both run the plug-ins through it.
using System;
using System.Collections.Generic;
using System.Linq;
using GameData.Common;
using GameData.Domains;
using GameData.Domains.Item;
using GameData.Domains.Item.Display;
using GameData.Domains.Mod;
using TaiwuModdingLib.Core.Plugin;
using TMPro;

public class Host : IDisposable
{
    // CricketDetector is a mod of its own; CricketMaster's Backend and Frontend are the two halves of
    // one mod and share its id.
    public const string DetectorModId = "CricketDetector";
    public const string MasterModId = "CricketMaster";

    // Every setting is off until the player sets it.
    private const string Defaults = "ShowCricketInfo=false PickMinLevel=0 LevelNineCricketKing=false CatchAllCertainly=false GetOneCertainly=false KeepUselessItems=false";

    public readonly DataContext Context = new();
    private UI_CatchCricket.CricketPlaceInfo[] _spots;
    private readonly TaiwuRemakePlugin[] _plugins;

    /// <summary>
    /// A new game with the given luck points, and the plug-ins loaded with the given settings (Key=value).
    /// </summary>
    public Host(IEnumerable<string> settings, int luckPoint)
    {
        DomainManager.Mod = new();
        DomainManager.Taiwu = new();
        DomainManager.Item = new();
        DomainManager.Taiwu.SetCricketLuckPoint(luckPoint, Context);

        SerializableModData modSettings = new();
        foreach (string[] pair in Defaults.Split(' ').Concat(settings).Select(s => s.Split('=')))
        {
            if (bool.TryParse(pair[1], out bool on))
                modSettings.Set(pair[0], on);
            else
                modSettings.Set(pair[0], int.Parse(pair[1]));
        }
        DomainManager.Mod.Settings[DetectorModId] = modSettings;
        DomainManager.Mod.Settings[MasterModId] = modSettings;

        _plugins = new TaiwuRemakePlugin[]
        {
            new CricketDetector.CricketDetector { ModIdStr = DetectorModId },
            new CricketMaster.Backend.EntryPoint { ModIdStr = MasterModId },
            new CricketMaster.Frontend.SupperCricketDetector { ModIdStr = MasterModId },
        };
        foreach (TaiwuRemakePlugin plugin in _plugins)
        {
            plugin.Initialize();
            plugin.OnModSettingUpdate();
        }
    }

    /// <summary>
    /// Opens the catch screen over spots given as "parts id:colour id", as the game rolled them, and
    /// lets each spot's cricket sing once.
    /// </summary>
    public UI_CatchCricket.CricketPlaceInfo[] Open(params string[] spots)
    {
        _spots = spots.Select(s => Array.ConvertAll(s.Split(':'), short.Parse))
            .Select(ids => new UI_CatchCricket.CricketPlaceInfo
            {
                CricketPartsId = ids[0],
                CricketColorId = ids[1],
                CricketLevel = Cricket.LevelOf(ids[1], ids[0]),
                SingCount = 5,
            })
            .ToArray();
        UI_CatchCricket screen = new(_spots, DomainManager.Taiwu.GetCricketLuckPoint());
        screen.InitCatchPlace();
        foreach (UI_CatchCricket.CricketPlaceInfo spot in _spots)
            screen.UpdateCricketSing(spot);
        return _spots;
    }

    // The text label on a spot, or null where it has none.
    public static TextMeshProUGUI Label(UI_CatchCricket.CricketPlaceInfo spot) =>
        spot.PlaceRefers.Objects.OfType<TextMeshProUGUI>().FirstOrDefault();

    // Catches at a spot of the open screen, asking for its cricket.
    public List<ItemDisplayData> Catch(int spot) =>
        DomainManager.Item.CatchCricket(Context, _spots[spot].CricketColorId, _spots[spot].CricketPartsId, (sbyte)spot);

    public void Dispose()
    {
        foreach (TaiwuRemakePlugin plugin in _plugins)
            plugin.Dispose();
    }
}
