using System;
using System.IO;
using UnityEngine;
using Xunit;

// The option screen, the language, the cloud save and the small popups, through the host's commands.
public class OptionTests : Fresh
{
    static string cloud { get { return Path.Combine(Application.persistentDataPath, "GooglePlaySavedGames.json"); } }

    /// The user's data as last saved.
    static string saved { get { return CSingleton<CSaveFileManager>.Instance.load(); } }

    static void upload()
    {
        run("click optioin/button_upload", "wait 1", "click popup_upload/button_ok", "wait 1", "click popup_upload_ok/button_ok");
    }

    [Fact]
    public void sound_turns_off_and_on_with_the_volumes_and_is_kept()
    {
        start();
        CSoundManager sound = CSingletonMonobehaviour<CSoundManager>.Instance;
        Assert.Contains("txt \"SOUND ON\"", run("click main/button_sound", "click optioin/button_sound", "show"));
        Assert.Equal(0f, sound.BgmVolume);
        Assert.Equal(0f, sound.EffectVolume);
        Assert.Contains("\"option_sound\":false", saved);

        start();
        sound = CSingletonMonobehaviour<CSoundManager>.Instance;
        Assert.Equal(0f, sound.BgmVolume);
        Assert.Contains("txt \"SOUND OFF\"", run("click main/button_sound", "click optioin/button_sound", "show"));
        Assert.Equal(1f, sound.BgmVolume);
        Assert.Equal(1f, sound.EffectVolume);
        Assert.Contains("\"option_sound\":true", saved);
    }

    [Fact]
    public void quality_and_the_three_vibration_states_are_kept()
    {
        start();
        run("click main/button_sound", "click optioin/button_quality", "click optioin/button_vibe");

        start();
        string screen = run("click main/button_sound", "show");
        Assert.Contains("txt \"LOW QUALITY\"", screen);
        Assert.Contains("check_perfect\n", screen);
        Assert.Equal(1, user.option_vibe);
        Assert.Contains("check_all\n", run("click optioin/button_vibe", "show"));
        Assert.Contains("\"option_vibe\":2", saved);
        screen = run("click optioin/button_vibe", "click optioin/button_quality", "show");
        Assert.DoesNotContain("check_", screen);
        Assert.Contains("txt \"HIGH QUALITY\"", screen);
        Assert.Contains("\"option_vibe\":0", saved);
        Assert.Contains("\"option_low_quality\":false", saved);
    }

    [Fact]
    public void a_chosen_language_relabels_the_screens_and_is_kept_for_the_next_start()
    {
        start();
        run("click main/button_sound", "click optioin/button_language", "click language/button_05");
        Assert.Equal("Japanese", Localization.language);
        Assert.Contains("txt \"サウンド OFF\"", run("click language/button_back", "show"));
        Assert.Contains("txt \"無料\"", run("click optioin/button_back", "show"));
        Application.Quit();
        Localization.language = "English"; // what this run knew of it ends with it

        Assert.Contains("txt \"無料\"", start());
        Assert.Equal("Japanese", Localization.language);
        run("click main/button_sound", "click optioin/button_language", "click language/button_02", "click language/button_back");
        Assert.Contains("txt \"SOUND OFF\"", run("show"));
    }

    [Fact]
    public void an_upload_comes_back_with_a_download_onto_the_main_screen()
    {
        start();
        GooglePlayConnection.Instance.Disconnect();
        run("wait 1", "click main/button_sound", "click optioin/button_upload", "wait 1");
        Assert.DoesNotContain("popup_upload\n", run("show"));
        Assert.True(GooglePlayConnection.Instance.IsConnected);

        Assert.Contains("local \"Lv.1  1,000\"", run("click optioin/button_upload", "wait 1", "show"));
        Assert.Contains("popup_upload_ok\n", run("click popup_upload/button_ok", "wait 1", "show"));
        run("click popup_upload_ok/button_ok");

        user.update_gold(500);
        CSingleton<CSaveFileManager>.Instance.save(user.ToString());
        Assert.Contains("cloud \"Lv.1  1,000\"", run("click optioin/button_download", "wait 1", "show"));
        run("click popup_download/button_ok", "click popup_download_ok/button_ok", "wait 1");
        string screen = run("click optioin/button_back", "show");
        Assert.Contains("num_coin \"1,000\"", screen);
        Assert.Contains("\"gold\":1000", saved);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void a_download_with_nothing_uploaded_changes_nothing()
    {
        start();
        user.update_gold(500);
        string screen = run("click main/button_sound", "click optioin/button_download", "wait 1",
            "click popup_download/button_ok", "wait 1", "show");
        Assert.Contains("popup_download\n", screen);
        Assert.DoesNotContain("popup_download_ok", screen);
        Assert.DoesNotContain("loading", screen);
        Assert.Equal(1500, user.gold);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void a_download_that_meets_another_copy_keeps_the_latest()
    {
        start();
        run("click main/button_sound");
        upload();
        string older = File.ReadAllText(cloud);
        user.update_gold(500);
        upload();
        user.update_gold(500);

        run("click optioin/button_download", "wait 1");
        File.WriteAllText(cloud, older); // another device's older copy reaches the cloud meanwhile
        run("click popup_download/button_ok", "click popup_download_ok/button_ok", "wait 1");
        Assert.Equal(1500, user.gold);
    }

    [Fact]
    public void a_bad_save_is_cleared_and_the_cloud_copy_still_downloads()
    {
        start();
        run("click main/button_sound");
        upload();
        user.update_from_json_string("{\"version\":7}");
        Assert.Equal("", saved);
        run("click optioin/button_download", "wait 1", "click popup_download/button_ok", "click popup_download_ok/button_ok", "wait 1");
        Assert.Contains("\"gold\":1000", saved);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void a_new_user_goes_through_the_tutorial_once()
    {
        GameScene.load();
        Assert.Contains("page1\n", run("wait 10", "show"));
        Assert.Contains("page2\n", run("click tutorial/button_next", "show"));
        Assert.DoesNotContain("tutorial\n", run("click tutorial/button_next", "click tutorial/button_next", "show"));
        Assert.Contains("\"game_tutorial\":true", saved);
    }

    [Fact]
    public void the_back_key_on_the_main_screen_asks_before_quitting()
    {
        start();
        Assert.DoesNotContain("popup_quitgame", run("click main/button_sound", "back", "show"));
        Assert.Contains("popup_quitgame\n  txt \"Quit the game?\"", run("back", "show"));
        Assert.DoesNotContain("popup_quitgame", run("click popup_quitgame/button_no", "show"));
    }

    [Fact]
    public void a_newer_version_in_the_title_data_asks_to_update()
    {
        try
        {
            Environment.SetEnvironmentVariable("PLAYFAB_LATEST_VERSION", "10");
            Assert.DoesNotContain("popup_update", start());
            Environment.SetEnvironmentVariable("PLAYFAB_LATEST_VERSION", "11");
            Assert.Contains("popup_update\n", start());
            run("click popup_update/button_ok");
            Assert.StartsWith("https://play.google.com/", Application.opened_urls[Application.opened_urls.Count - 1]);
        }
        finally
        {
            Environment.SetEnvironmentVariable("PLAYFAB_LATEST_VERSION", null);
        }
    }
}
