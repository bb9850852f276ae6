/*
 * Registers the plugin and keeps its instance so the patch can reach ModIdStr. On each settings
 * update, it copies four settings by field name into the shared static flags.
 */
using TaiwuModdingLib.Core.Plugin;
using GameData.Domains.Mod;
using GameData.Domains;

namespace CricketMaster.Backend
{
    [PluginConfig("SupperCricketDetector_Backend", "Taldanix", "0.0.1")]
    public class EntryPoint : TaiwuRemakeHarmonyPlugin
    {
        internal static EntryPoint Instance;

        public override void Initialize()
        {
            base.Initialize();
            Instance = this;
        }

        public override void OnModSettingUpdate()
        {
            DomainManager.Mod.GetSetting(ModIdStr, nameof(SupperCricketDetector_Backend.GetOneCertainly), ref SupperCricketDetector_Backend.GetOneCertainly);
            DomainManager.Mod.GetSetting(ModIdStr, nameof(SupperCricketDetector_Backend.CatchAllCertainly), ref SupperCricketDetector_Backend.CatchAllCertainly);
            DomainManager.Mod.GetSetting(ModIdStr, nameof(SupperCricketDetector_Backend.KeepUselessItems), ref SupperCricketDetector_Backend.KeepUselessItems);
            DomainManager.Mod.GetSetting(ModIdStr, nameof(SupperCricketDetector_Backend.LevelNineCricketKing), ref SupperCricketDetector_Backend.LevelNineCricketKing);
        }
    }
}
