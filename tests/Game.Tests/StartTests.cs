using UnityEngine;
using Xunit;

public class StartTests : Fresh
{
    static string start()
    {
        Engine.reset();
        GameScene.load();
        return HostCommands.run("wait 10") + HostCommands.run("show");
    }

    [Fact]
    public void the_start_reaches_the_main_screen_with_the_users_values()
    {
        string screen = start();
        Assert.Contains("main_top\n", screen);
        Assert.Contains("num_lv \"1\"", screen);
        Assert.Contains("num_coin \"1,000\"", screen);
        Assert.Contains("no \"100\"", screen);
        Assert.Contains("main_records\n", screen);
        Assert.Contains("tutorial\n", screen);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void a_changed_option_is_there_after_a_restart()
    {
        start();
        HostCommands.run("click tutorial/button_skip");
        HostCommands.run("click main/button_sound");
        HostCommands.run("click optioin/button_sound");
        Application.Quit();

        string screen = start() + HostCommands.run("click main/button_sound") + HostCommands.run("show");
        Assert.DoesNotContain("tutorial\n", screen);
        Assert.Contains("txt \"SOUND ON\"", screen);
        Assert.False(CSingleton<CUserManager>.Instance.owner.option_sound);
    }
}
