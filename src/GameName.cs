/// <summary>
/// The game's build, an index into MenuManager's ad id arrays.
/// </summary>
public enum GameName
{
    ATVBeach
}
