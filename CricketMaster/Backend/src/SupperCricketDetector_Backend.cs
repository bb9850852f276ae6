/*
 * Shared state: four flags mirror mod settings, and NineKing reloads from saved data every catch.
 */
namespace CricketMaster.Backend
{
    public static class SupperCricketDetector_Backend
    {
        public static bool GetOneCertainly;
        public static bool CatchAllCertainly;
        public static bool KeepUselessItems;
        public static bool LevelNineCricketKing;
        public static bool NineKing;
    }
}
