// Stands in for the game's config tables: a small parts table and a small catch-place table of their own.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Config
{
    public class CricketPartsItem
    {
        public short TemplateId;
        public string Name;
        public sbyte Level;
        public ECricketPartsType Type;
        public int Rate;
    }

    /// <summary>
    /// Id 0 is "none"; 1-8 Wing parts of levels 1-8; 9-14 colours of types Courler2-Courler7 (levels
    /// 2-7); 15-22 Kings of level 9 with rates 1-8.
    /// </summary>
    public class CricketParts : IEnumerable<CricketPartsItem>
    {
        private static readonly string[] ColourNames = { "Yellow", "Black", "White", "Red", "Purple", "Gold" };
        public static readonly CricketParts Instance = new();
        private readonly List<CricketPartsItem> _items = new();

        private CricketParts()
        {
            Add("none", 0, ECricketPartsType.Wing, 0);
            for (int level = 1; level <= 8; level++)
                Add($"Wing {level}", level, ECricketPartsType.Wing, 9 - level);
            for (int i = 0; i < ColourNames.Length; i++)
                Add(ColourNames[i], i + 2, ECricketPartsType.Courler2 + i, 1);
            for (int rate = 1; rate <= 8; rate++)
                Add($"King {rate}", 9, ECricketPartsType.King, rate);
        }

        private void Add(string name, int level, ECricketPartsType type, int rate) =>
            _items.Add(new CricketPartsItem { TemplateId = (short)_items.Count, Name = name, Level = (sbyte)level, Type = type, Rate = rate });

        public CricketPartsItem this[short templateId] => _items[templateId];

        public IEnumerator<CricketPartsItem> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class CricketPlaceItem
    {
        public short[] UselessItemList;
    }

    /// <summary>
    /// Eight catch places, each with three useless items (template ids).
    /// </summary>
    public class CricketPlace
    {
        public static readonly CricketPlace Instance = new();
        private readonly CricketPlaceItem[] _items = Enumerable.Range(0, 8)
            .Select(i => new CricketPlaceItem { UselessItemList = new[] { (short)(i + 1), (short)(i + 2), (short)(i + 3) } })
            .ToArray();

        public CricketPlaceItem this[int templateId] => _items[templateId];
    }
}
