// The start: does the game's part for the three plug-ins.
// dotnet run --project example -- <luck points> <spot to catch at> <parts id:colour id>... [Key=value]...
using System;
using System.Linq;
using Config;
using GameData.Domains;

// Arguments holding '=' are settings wherever they stand; the rest are positional: luck points,
// the index of the spot to catch at, then one or more parts:colour spots.
string[] settings = args.Where(a => a.Contains('=')).ToArray();
string[] rest = args.Where(a => !a.Contains('=')).ToArray();
if (rest.Length < 3)
{
    Console.WriteLine("Usage: <luck points> <spot to catch at> <parts id:colour id>... [Key=value]...");
    return 1;
}

using Host host = new(settings, int.Parse(rest[0]));
UI_CatchCricket.CricketPlaceInfo[] spots = host.Open(rest[2..]);
for (int i = 0; i < spots.Length; i++)
{
    UI_CatchCricket.CricketPlaceInfo spot = spots[i];
    // A plug-in's label is printed on one line. A spot without one falls back to its level and the
    // names of its parts and colour entries in the table.
    Console.WriteLine($"Spot {i}: " + (Host.Label(spot)?.text.Replace("\n", "; ")
        ?? $"level {spot.CricketLevel}, parts {CricketParts.Instance[spot.CricketPartsId].Name}, colour {CricketParts.Instance[spot.CricketColorId].Name}"));
}

Console.WriteLine($"Luck points before: {DomainManager.Taiwu.GetCricketLuckPoint()}");
// rest[1] indexes the spots opened above, so it must be below their count.
var caught = host.Catch(int.Parse(rest[1]));
Console.WriteLine("Caught: " + (caught.Count == 0 ? "nothing" : string.Join(", ", caught.Select(d => $"{d.Item.Name} (level {d.Item.Level})"))));
Console.WriteLine($"Luck points after: {DomainManager.Taiwu.GetCricketLuckPoint()}");
Console.WriteLine($"Legacy points: {DomainManager.Taiwu.LegacyPoint}");
Console.WriteLine("Inventory: " + string.Join(", ", DomainManager.Taiwu.GetTaiwu().Inventory.Select(i => $"{DomainManager.Item.GetBaseItem(i.Key).Name} x{i.Value}")));
return 0;
