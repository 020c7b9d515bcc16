using UnityEngine;
using Xunit;

public class StartTests : Fresh
{
    [Fact]
    public void the_start_reaches_the_main_screen_with_the_users_values()
    {
        GameScene.load();
        string screen = run("wait 10", "show");
        Assert.Contains("main_top\n", screen);
        Assert.Contains("num_lv \"1\"", screen);
        Assert.Contains("num_coin \"1,000\"", screen);
        Assert.Contains("no \"100\"", screen);
        Assert.Contains("main_records\n", screen);
        Assert.Contains("tutorial\n", screen);
        Assert.Empty(Debug.errors);
        Assert.Equal("bad command: wait S, S in seconds\n", run("wait"));
    }
}
