// Stands in for the game's game-data side: its domains, items, the inventory and the mods' data.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Config;
using GameData.Common;
using GameData.Domains.Item;
using GameData.Domains.Item.Display;
using GameData.Domains.Mod;
using GameData.Domains.Taiwu;

namespace GameData.Common
{
    public class DataContext
    {
    }
}

namespace GameData.Domains
{
    public static class DomainManager
    {
        public static ModDomain Mod = new();
        public static TaiwuDomain Taiwu = new();
        public static ItemDomain Item = new();
    }
}

namespace GameData.Domains.Mod
{
    public class SerializableModData
    {
        private readonly Dictionary<string, object> _data = new();

        public void Set<T>(string key, T value) => _data[key] = value;

        // True and the value written when a value of that type is held under the key.
        public bool Get<T>(string key, ref T value)
        {
            if (!_data.TryGetValue(key, out object held) || held is not T found)
                return false;
            value = found;
            return true;
        }

        public bool Get(string key, out int value)
        {
            value = 0;
            return Get<int>(key, ref value);
        }
    }

    public class ModDomain
    {
        // The player's settings of each mod, by mod id.
        public readonly Dictionary<string, SerializableModData> Settings = new();
        private readonly Dictionary<(string, string, bool), SerializableModData> _modData = new();

        public bool GetSetting<T>(string modId, string key, ref T value) =>
            Settings.TryGetValue(modId, out SerializableModData settings) && settings.Get(key, ref value);

        public SerializableModData GetSerializableModData(string modId, string key, bool isArchive) =>
            _modData.TryGetValue((modId, key, isArchive), out SerializableModData data) ? data : new SerializableModData();

        public void SetSerializableModData(string modId, string key, bool isArchive, SerializableModData data) =>
            _modData[(modId, key, isArchive)] = data;
    }
}

namespace GameData.Domains.Taiwu
{
    public class TaiwuDomain
    {
        private readonly Character.Character _taiwu = new();
        private int _cricketLuckPoint;

        public int LegacyPoint { get; private set; }

        public Character.Character GetTaiwu() => _taiwu;

        public int GetCricketLuckPoint() => _cricketLuckPoint;

        public void SetCricketLuckPoint(int value, DataContext context) => _cricketLuckPoint = value;

        // Legacy points of every kind add up to one total.
        public void AddLegacyPoint(DataContext context, short type, int amount) => LegacyPoint += amount;
    }
}

namespace GameData.Domains.Character
{
    public class Character
    {
        public readonly Dictionary<ItemKey, int> Inventory = new();

        public void AddInventoryItem(DataContext context, ItemKey key, int amount) =>
            Inventory[key] = Inventory.GetValueOrDefault(key) + amount;
    }
}

namespace GameData.Domains.Item
{
    public readonly record struct ItemKey(sbyte ItemType, int Id, short TemplateId);

    public class ItemBase
    {
        public ItemKey Key;
        public string Name;
        public sbyte Level;
    }

    public class Cricket : ItemBase
    {
        public short ColorId;
        public short PartId;

        // A cricket's level is its parts', or its colour's where it has no parts (id 0).
        public static sbyte LevelOf(short colorId, short partId) => CricketParts.Instance[partId == 0 ? colorId : partId].Level;

        // The stand-in's own rule: crickets above level 4 bring luck, those below cost it.
        public int CalcCatchLucky() => (Level - 4) * 10;
    }

    public class ItemDomain
    {
        private readonly Dictionary<int, ItemBase> _items = new();

        // The game's own catch: a plain roll decides whether the asked cricket is caught.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<ItemDisplayData> CatchCricket(DataContext context, short colorId, short partId, sbyte cricketPlaceId)
        {
            List<ItemDisplayData> result = new();
            if (Random.Shared.Next(2) == 0)
                return result;
            ItemKey key = CreateCricket(context, colorId, partId);
            DomainManager.Taiwu.GetTaiwu().AddInventoryItem(context, key, 1);
            result.Add(new ItemDisplayData(GetBaseItem(key), 1, -1));
            return result;
        }

        public ItemKey CreateItem(DataContext context, sbyte itemType, short templateId) =>
            Add(new ItemBase { Name = $"Useless item {templateId}" }, itemType, templateId);

        public ItemKey CreateCricket(DataContext context, short colorId, short partId) =>
            Add(new Cricket
            {
                Name = $"{CricketParts.Instance[colorId].Name}/{CricketParts.Instance[partId].Name}",
                Level = Cricket.LevelOf(colorId, partId),
                ColorId = colorId,
                PartId = partId,
            }, 11, partId);

        public ItemBase GetBaseItem(ItemKey key) => _items[key.Id];

        public Cricket GetElement_Crickets(int id) => (Cricket)_items[id];

        private ItemKey Add(ItemBase item, sbyte itemType, short templateId)
        {
            item.Key = new ItemKey(itemType, _items.Count, templateId);
            _items.Add(item.Key.Id, item);
            return item.Key;
        }
    }
}

namespace GameData.Domains.Item.Display
{
    public class ItemDisplayData
    {
        public ItemBase Item;
        public int Amount;
        public short CricketColorId;
        public short CricketPartId;

        public ItemDisplayData(ItemBase item, int amount, int ownerId)
        {
            Item = item;
            Amount = amount;
            if (item is Cricket cricket)
            {
                CricketColorId = cricket.ColorId;
                CricketPartId = cricket.PartId;
            }
        }
    }
}
