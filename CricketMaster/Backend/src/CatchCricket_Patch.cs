/*
 * Hooks the game's cricket-catching call to guarantee which crickets the player gets. Prefix reads
 * saved combos and flags, may deduct luck points, and when CatchAllCertainly is on with saved
 * combos it builds the whole result and skips the game's own catch. Otherwise the original runs,
 * and Postfix can add the requested cricket. Every added cricket goes through CricketRemake, and
 * all flags live in shared static fields.
 */
using System.Collections.Generic;
using GameData.Common;
using GameData.Domains;
using GameData.Domains.Character;
using GameData.Domains.Item;
using GameData.Domains.Item.Display;
using GameData.Domains.Mod;
using HarmonyLib;
using System;
using System.Linq;

namespace CricketMaster.Backend
{
    [HarmonyPatch(typeof(ItemDomain), "CatchCricket")]
    internal class CatchCricket_Patch
    {
        /*
        读取预定义的捕虫组合。

        如果存在九品蛐蛐王且启用 LevelNineCricketKing 设定，扣除 3888 点夜鸣点数。

        如果启用 CatchAllCertainly，按品级排序后返回预定义的捕虫组合对应的蛐蛐。
        */
        public static bool Prefix(ref DataContext context, ref short colorId, ref short partId, ref sbyte cricketPlaceId, ref List<ItemDisplayData> __result)
        {
            // Cleared before LoadInfo reads it, so the deduction below starts each catch from
            // false.
            SupperCricketDetector_Backend.NineKing = false;
            SerializableModData cricketPlaceInfo = DomainManager.Mod.GetSerializableModData(EntryPoint.Instance.ModIdStr, "CricketPlaceInfo", false);
            var combos = LoadInfo(cricketPlaceInfo);

            if (SupperCricketDetector_Backend.NineKing && SupperCricketDetector_Backend.LevelNineCricketKing)
            {
                // The 3888 is subtracted with no lower bound applied here.
                DomainManager.Taiwu.SetCricketLuckPoint(DomainManager.Taiwu.GetCricketLuckPoint() - 3888, context);
            }

            if (!SupperCricketDetector_Backend.CatchAllCertainly)
            {
                // Returning true lets the game's own CatchCricket run.
                return true;
            }
            else if (combos.Length != 0)
            {
                __result = new List<ItemDisplayData>();
                Character taiwu = DomainManager.Taiwu.GetTaiwu();

                if (SupperCricketDetector_Backend.KeepUselessItems)
                {
                    // 随机获得 0~4 个无用物品
                    Random random = new Random();
                    // The upper bound is exclusive, so the count is 0 to 4.
                    int amount = random.Next(0, 5);
                    short[] list = Config.CricketPlace.Instance[cricketPlaceId].UselessItemList;
                    for (int i = 0; i < amount; ++i)
                    {
                        short itemId = list[random.Next(list.Length)];
                        var itemKey = DomainManager.Item.CreateItem(context, 12, itemId);
                        taiwu.AddInventoryItem(context, itemKey, 1);
                        __result.Add(new ItemDisplayData(DomainManager.Item.GetBaseItem(itemKey), 1, -1));
                    }
                }

                var res = combos.ToList();
                // Sorted ascending because CricketRemake inserts at index 0. For example, levels
                // 3, 9, 1 sort to 1, 3, 9 and end up in the result as 9, 3, 1, followed by any
                // useless items.
                res.Sort((x, y) => x.Level.CompareTo(y.Level));

                for (int i = 0; i < res.Count; ++i)
                {
                    CricketRemake(taiwu, ref context, res[i].ColorId, res[i].PartId, ref __result);
                }
                // Returning false skips the original method, so __result is exactly what was built
                // here.
                return false;
            }
            else
            {
                return true;
            }
        }

        /*
        当未启用 CatchAllCertainly 且启用 GetOneCertainly 时，如果捕获结果中没有指定颜色和部位的蛐蛐，
        则在捕获结果开头加入该蛐蛐。
        */
        public static void Postfix(ref DataContext context, ref short colorId, ref short partId, ref sbyte cricketPlaceId, ref List<ItemDisplayData> __result)
        {
            if (SupperCricketDetector_Backend.CatchAllCertainly)
            {
                return;
            }
            if (SupperCricketDetector_Backend.GetOneCertainly)
            {
                if (__result.Count > 0)
                {
                    // A cricket with the requested color and part is already in the catch, so
                    // nothing is added.
                    foreach (var item in __result)
                    {
                        if (item.CricketColorId == colorId && item.CricketPartId == partId)
                        {
                            return;
                        }
                    }
                }
                var taiwu = DomainManager.Taiwu.GetTaiwu();
                CricketRemake(taiwu, ref context, colorId, partId, ref __result);
            }
            return;
        }

        /// <summary>
        /// Creates the cricket and adds its catch luck to the luck points. It grants legacy points
        /// of 100 + |luck| * 5, so a luck of -4 gives 120. It then puts the cricket in Taiwu's
        /// inventory and at the front of the result.
        /// </summary>
        public static void CricketRemake(Character taiwu, ref DataContext context, short colorId, short partId, ref List<ItemDisplayData> result)
        {
            var itemKey = DomainManager.Item.CreateCricket(context, colorId, partId);
            var newCricket = DomainManager.Item.GetElement_Crickets(itemKey.Id);
            DomainManager.Taiwu.SetCricketLuckPoint(DomainManager.Taiwu.GetCricketLuckPoint() + newCricket.CalcCatchLucky(), context);
            DomainManager.Taiwu.AddLegacyPoint(context, 32, 100 + Math.Abs(newCricket.CalcCatchLucky()) * 5);
            taiwu.AddInventoryItem(context, itemKey, 1);
            result.Insert(0, new ItemDisplayData(newCricket, 1, -1));
        }

        /// <summary>
        /// Reads the saved NineKing flag into the shared field, then reads a count and the keys for
        /// each index. With a count of 2 it reads 0_CricketLevel through 1_CricketPartsId. If there
        /// is no count, it returns an empty array.
        /// </summary>
        public static (sbyte Level, short ColorId, short PartId)[] LoadInfo(SerializableModData cricketPlaceInfo)
        {
            cricketPlaceInfo.Get("NineKing", ref SupperCricketDetector_Backend.NineKing);
            if (!cricketPlaceInfo.Get("CatchCricketPlaceCount", out int cricketPlaceCount))
            {
                return Array.Empty<(sbyte Level, short ColorId, short PartId)>();
            }
            var result = new (sbyte Level, short ColorId, short PartId)[cricketPlaceCount];
            for (int i = 0; i < cricketPlaceCount; i++)
            {
                cricketPlaceInfo.Get($"{i}_CricketLevel", out int level);
                cricketPlaceInfo.Get($"{i}_CricketColorId", out int colorId);
                cricketPlaceInfo.Get($"{i}_CricketPartsId", out int partsId);
                // The narrowing casts keep only the low bits of values outside the sbyte or short
                // range.
                result[i] = ((sbyte)level, (short)colorId, (short)partsId);
            }
            return result;
        }
    }
}
