// The game modes the game's server keeps multiplay scores and rankings for.
public enum SERVER_GAME_MODE : byte
{
    CLASSIC,
}
