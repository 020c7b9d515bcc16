// What a networked game's result tells the game's server: the mode, the home runs hit and the place in the room.
public class RequestParam_MultiplayResult
{
    public SERVER_GAME_MODE mode;
    public short homerun_count;
    public byte rank;
}
