// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.Storage): the scripts only import the namespace
// (CsvDataParent, Level98, Level99) and call nothing in it, so it holds one plain type.
namespace CodeStage.AntiCheat.Storage
{
    public static class ObscuredPrefs
    {
    }
}
