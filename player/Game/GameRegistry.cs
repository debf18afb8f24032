namespace XiaochuPlayer
{
    // The game's scenes, prefabs and commands, joined to the player once the game compiles.
    public static partial class Commands
    {
        static partial void RegisterGame()
        {
            PoolPrefabs.Register();
            PanelPrefabs.Register();
            GameScene.Register();
            MainScene.Register();
            BoardCommands.Register();
        }
    }
}
