namespace Jam.Enumerators
{
    /// <summary>
    /// Scene ids that SceneDescription assets map to Addressables keys.
    /// </summary>
    public enum EScene
    {
        Menu,
        Gameplay,
        Game = Gameplay
    }
}
