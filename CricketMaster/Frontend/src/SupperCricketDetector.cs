using System;
using System.Collections.Generic;
using FrameWork.ModSystem;
using GameData.Domains.Mod;
using GameData.GameDataBridge;
using GameData.Utilities;
using HarmonyLib;
using TaiwuModdingLib.Core.Plugin;

namespace CricketMaster.Frontend
{
    [PluginConfig("SupperCricketDetector_Frontend", "Taldanix", "0.0.1")]
    public class SupperCricketDetector : TaiwuRemakeHarmonyPlugin
    {
        public static bool LevelNineCricketKing;
        public static bool NineCricketKingSummoned;
        public static bool CatchAllCertainly;
        public static int PickMinLevel;
        /// <summary>
        /// This is not among the settings read in OnModSettingUpdate.
        /// </summary>
        public static bool ColorfulCricket = true;

        internal static SupperCricketDetector Instance;

        public override void Initialize()
        {
            base.Initialize();
            // SavePlaceInfo is static and needs this instance for ModIdStr.
            Instance = this;
        }

        public override void OnModSettingUpdate()
        {
            ModManager.GetSetting(ModIdStr, nameof(LevelNineCricketKing), ref LevelNineCricketKing);
            ModManager.GetSetting(ModIdStr, nameof(CatchAllCertainly), ref CatchAllCertainly);
            ModManager.GetSetting(ModIdStr, nameof(PickMinLevel), ref PickMinLevel);
        }

        /// <summary>
        /// The receiver reads the per-spot keys by index from 0 up to CatchCricketPlaceCount - 1,
        /// so key names must match on both sides.
        /// </summary>
        private static void SavePlaceInfo(UI_CatchCricket.CricketPlaceInfo[] catchPlaceList)
        {
            SerializableModData modData = new();

            modData.Set("NineKing", NineCricketKingSummoned);
            modData.Set("CatchCricketPlaceCount", catchPlaceList.Length);
            for (int i = 0; i < catchPlaceList.Length; i++)
            {
                modData.Set($"{i}_CricketLevel", (int)catchPlaceList[i].CricketLevel);
                modData.Set($"{i}_CricketColorId", (int)catchPlaceList[i].CricketColorId);
                modData.Set($"{i}_CricketPartsId", (int)catchPlaceList[i].CricketPartsId);
            }

            GameDataBridge.AddMethodCall(-1, 16, 3, Instance.ModIdStr, "CricketPlaceInfo", false, modData);
        }


        [HarmonyPatch(typeof(UI_CatchCricket), nameof(UI_CatchCricket.InitCatchPlace))]
        internal class InitCatchPlace_Patch
        {
            public static void Postfix(ref UI_CatchCricket.CricketPlaceInfo[] ____catchPlaceList, int ____luckPoint)
            {
                // Reset on every catch init so a king placed in an earlier session is not reported
                // again.
                NineCricketKingSummoned = false;

                // The scan runs before any rewrite, so both indexes refer to the levels the game
                // rolled. With strict comparisons the first spot wins on ties. Since lowLevel
                // starts at 8, a spot at level 8 or above never becomes the low index, and the
                // index then stays 0.
                int highLevelIndex = 0;
                int highLevel = 0;
                int lowLevelIndex = 0;
                int lowLevel = 8;

                for (int i = 0; i < ____catchPlaceList.Length; i++)
                {
                    if (____catchPlaceList[i].CricketLevel > highLevel)
                    {
                        highLevel = ____catchPlaceList[i].CricketLevel;
                        highLevelIndex = i;
                    }
                    if (____catchPlaceList[i].CricketLevel < lowLevel)
                    {
                        lowLevel = ____catchPlaceList[i].CricketLevel;
                        lowLevelIndex = i;
                    }
                }

                // A PickMinLevel of 0 or less leaves every spot as the game rolled it.
                if (PickMinLevel > 0)
                {
                    Dictionary<short, int> caughtParts = new Dictionary<short, int>();

                    // Below 7, only Wing parts at or above the minimum are candidates, with each
                    // entry's Rate as its value.
                    if (PickMinLevel < 7)
                    {
                        foreach (Config.CricketPartsItem item in Config.CricketParts.Instance)
                            if (item.Level >= PickMinLevel && item.Type == ECricketPartsType.Wing)
                                caughtParts.Add(item.TemplateId, item.Rate);

                        Dictionary<short, int> colors = new Dictionary<short, int>();

                        List<ECricketPartsType> courlerTypes = new List<ECricketPartsType>();
                        if (ColorfulCricket)
                        {
                            courlerTypes.Add(ECricketPartsType.Courler7);
                            courlerTypes.Add(ECricketPartsType.Courler6);
                            courlerTypes.Add(ECricketPartsType.Courler5);
                            courlerTypes.Add(ECricketPartsType.Courler4);
                        }
                        else
                        {
                            courlerTypes.Add(ECricketPartsType.Courler3);
                            courlerTypes.Add(ECricketPartsType.Courler2);
                        }

                        foreach (Config.CricketPartsItem item in Config.CricketParts.Instance)
                            if (courlerTypes.Contains(item.Type))
                                colors.Add(item.TemplateId, item.Rate);

                        for (int i = 0; i < ____catchPlaceList.Length; i++)
                        {
                            if (____catchPlaceList[i].CricketLevel < PickMinLevel)
                            {
                                // An existing color is kept; a color is only drawn for spots that
                                // have none.
                                if (____catchPlaceList[i].CricketColorId == 0)
                                    ____catchPlaceList[i].CricketColorId = Utils_Random.GetRandomResult(colors);

                                short partsTemplateId = Utils_Random.GetRandomResult(caughtParts);

                                // The level is read from the chosen part so that the level and the
                                // parts id always agree.
                                ____catchPlaceList[i].CricketLevel = Config.CricketParts.Instance[partsTemplateId].Level;
                                ____catchPlaceList[i].CricketPartsId = partsTemplateId;
                            }
                        }
                    }
                    else
                    {
                        // For 7 and 8 there is no type filter. Level-7 entries get (Rate + 4) * 6,
                        // so Rate 1 becomes 30.
                        if (PickMinLevel < 9)
                        {
                            foreach (Config.CricketPartsItem item in Config.CricketParts.Instance)
                                if (item.Level < PickMinLevel) continue;
                                else if (item.Level == 7) caughtParts.Add(item.TemplateId, (item.Rate + 4) * 6);
                                else caughtParts.Add(item.TemplateId, item.Rate);
                        }
                        else
                        {
                            // At exactly 9, King entries with Rate below 7 are used. Above 9, only
                            // King entries with Rate 1, 3 or 4 are used, and they get 1 for Rate 1
                            // or 2 otherwise.
                            if (PickMinLevel == 9)
                            {
                                foreach (Config.CricketPartsItem item in Config.CricketParts.Instance)
                                    if (item.Type != ECricketPartsType.King) continue;
                                    else if (item.Rate < 7)
                                        caughtParts.Add(item.TemplateId, item.Rate);
                            }
                            else
                            {
                                foreach (Config.CricketPartsItem item in Config.CricketParts.Instance)
                                    if (item.Type != ECricketPartsType.King) continue;
                                    else if (item.Rate == 2) continue;
                                    else if (item.Rate < 5)
                                        caughtParts.Add(item.TemplateId, item.Rate == 1 ? 1 : 2);
                            }
                        }

                        for (int i = 0; i < ____catchPlaceList.Length; i++)
                        {
                            if (____catchPlaceList[i].CricketLevel < PickMinLevel)
                            {
                                short id = Utils_Random.GetRandomResult(caughtParts);

                                ____catchPlaceList[i].CricketLevel = Config.CricketParts.Instance[id].Level;
                                // These entries go into the color slot with parts id 0, the same
                                // layout used for the king below.
                                ____catchPlaceList[i].CricketPartsId = 0;
                                ____catchPlaceList[i].CricketColorId = id;
                            }
                        }
                    }
                }

                // The king only comes into play when PickMinLevel is below 7, so it never stacks
                // with the king-only branches above.
                if (LevelNineCricketKing && ____luckPoint >= 3888 && PickMinLevel < 7)
                {
                    Dictionary<short, int> caughtParts = new Dictionary<short, int>();
                    foreach (Config.CricketPartsItem item in Config.CricketParts.Instance)
                        if (item.Type == ECricketPartsType.King && item.Rate < 7)
                            caughtParts.Add(item.TemplateId, item.Rate);

                    // If the highest spot already holds one of these king entries, no second one
                    // is placed. The replacement goes into the lowest-level spot.
                    if (!caughtParts.ContainsKey(____catchPlaceList[highLevelIndex].CricketColorId))
                    {
                        short partsTemplateId = Utils_Random.GetRandomResult(caughtParts);

                        ____catchPlaceList[lowLevelIndex].CricketColorId = partsTemplateId;
                        ____catchPlaceList[lowLevelIndex].CricketPartsId = 0;
                        ____catchPlaceList[lowLevelIndex].CricketLevel = Config.CricketParts.Instance[partsTemplateId].Level;
                        ____catchPlaceList[lowLevelIndex].SingCount = 3;

                        NineCricketKingSummoned = true;
                    }
                }

                // When this setting is off, a message is still sent, with a count of 0 and the
                // current king flag.
                if (CatchAllCertainly)
                    SavePlaceInfo(____catchPlaceList);
                else
                    SavePlaceInfo(Array.Empty<UI_CatchCricket.CricketPlaceInfo>());
            }
        }
    }
}
