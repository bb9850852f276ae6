// Stands in for the game's mod lib: the plug-in base classes that the game's mod loader creates and calls.
using System;
using HarmonyLib;

namespace TaiwuModdingLib.Core.Plugin
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginConfigAttribute : Attribute
    {
        public PluginConfigAttribute(string pluginName, string author, string version)
        {
        }
    }

    public abstract class TaiwuRemakePlugin
    {
        /// <summary>
        /// The id of the mod this plug-in belongs to; the mod loader sets it.
        /// </summary>
        public string ModIdStr { get; set; }

        public virtual void Initialize()
        {
        }

        public virtual void OnModSettingUpdate()
        {
        }

        public virtual void Dispose()
        {
        }
    }

    public abstract class TaiwuRemakeHarmonyPlugin : TaiwuRemakePlugin
    {
        public Harmony HarmonyInstance { get; }

        protected TaiwuRemakeHarmonyPlugin()
        {
            HarmonyInstance = new Harmony(GetType().FullName);
        }

        // The plug-in's own patches; a bare PatchAll() here would patch this assembly.
        public override void Initialize() => HarmonyInstance.PatchAll(GetType().Assembly);

        public override void Dispose() => HarmonyInstance.UnpatchSelf();
    }
}

namespace HarmonyLib
{
    public static class HarmonyExtensions
    {
        public static void UnpatchSelf(this Harmony harmony) => harmony.UnpatchAll(harmony.Id);
    }
}
