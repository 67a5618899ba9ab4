/// <summary>
/// Three game modes; SandMode, the first, is the zero default.
/// </summary>
public enum NowGameMode
{
    SandMode,
    FreeMode,
    LevelMode
}
