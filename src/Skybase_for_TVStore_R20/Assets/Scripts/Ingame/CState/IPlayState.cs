// A state of the pitch-and-swing loop that CPlayManager switches between (a component on its object).
public interface IPlayState
{
    bool enabled { get; set; }
    void on_enter();
    void on_swing();
    void StopAllCoroutines();
}
