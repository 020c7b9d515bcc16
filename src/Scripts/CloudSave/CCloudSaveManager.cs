/*
 * Moves the user's saved data between the device and Google Play Saved Games. Each request shows
 * the CLoading indicator until its callback hides it. fetch reads the first available snapshot and
 * hands its text to whichever cloud download or upload popup is open; the download popup also gets
 * the save time. save writes the user's string form as a snapshot whose description is the current
 * ticks. load reads the first snapshot back, rebuilds the user from it, replaces the hitter and
 * saves locally. Every callback unsubscribes itself, so each request is handled once. When
 * disconnected, save and load only start a connection.
 */
using UnityEngine;
using System;
using System.Text;


public class CCloudSaveManager : CSingletonMonobehaviour<CCloudSaveManager>
{
    private int maxNumberOfSavedGamesToShow = 1;

    public void fetch()
    {
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += android_fetch_callback;
        GooglePlaySavedGamesManager.Instance.LoadAvailableSavedGames();
        CLoading.show();
    }

    public void save()
    {
        if (!GooglePlayConnection.Instance.IsConnected)
        {
            GooglePlayConnection.Instance.Connect();
            // Returns after starting the connection, so the save has to be requested again once
            // connected.
            return;
        }

        GooglePlaySavedGamesManager.ActionGameSaveResult += android_save_callback;
        Texture2D coverImage = new Texture2D(128, 128, TextureFormat.ARGB32, false);
        coverImage = Resources.Load<Texture2D>("google_corverImg");

        var bytes = System.Text.Encoding.UTF8.GetBytes(CSingleton<CUserManager>.Instance.owner.ToString());
        
        // The description is set to the current DateTime ticks as text, which
        // android_fetch_callback parses back with long.Parse to show when the save was made.
        GooglePlaySavedGamesManager.Instance.CreateNewSnapshot("hrk_userinfo_d1", System.DateTime.Now.Ticks.ToString(), coverImage, bytes, 0);
        CLoading.show();
    }

    public void load()
    {
        if (!GooglePlayConnection.Instance.IsConnected)
        {
            GooglePlayConnection.Instance.Connect();
            return;
        }

        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += android_load_callback;
        GooglePlaySavedGamesManager.Instance.LoadAvailableSavedGames();
        CLoading.show();
    }

    void android_fetch_callback(GooglePlayResult res)
    {
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= android_fetch_callback;
        CLoading.hide();
        // If listing fails or there are no saves, nothing is shown and the loading indicator stays
        // hidden.
        if (res.IsSucceeded && GooglePlaySavedGamesManager.Instance.AvailableGameSaves.Count > 0)
        {
            CLoading.show();
            var meta = GooglePlaySavedGamesManager.Instance.AvailableGameSaves[0];
            // Declared as null first so the lambda can refer to itself and unsubscribe after one
            // result.
            Action<GP_SpanshotLoadResult> loaded = null;
            loaded = (GP_SpanshotLoadResult obj) => 
            {
                GooglePlaySavedGamesManager.ActionGameSaveLoaded -= loaded;
                CLoading.hide();
                if (obj.IsSucceeded)
                {
                    // The description holds the ticks written by save, rebuilt here into a
                    // DateTime for the download popup's date text.
                    long saved_ticks = long.Parse(obj.Snapshot.meta.Description);
                    // popup cloud download has been actived
                    if (CSingletonMonobehaviour<CUIManager>.Instance.get_object(UI_STATE.POPUP_CLOUD_DOWNLOAD).activeSelf)
                    {
                        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupCloudDownload>().refresh(new DateTime(saved_ticks).ToString(), System.Text.Encoding.UTF8.GetString(obj.Snapshot.bytes));
                    }

                    // popup cloud upload has been actived
                    if (CSingletonMonobehaviour<CUIManager>.Instance.get_object(UI_STATE.POPUP_CLOUD_UPLOAD).activeSelf)
                    {
                        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupCloudUpload>().refresh(System.Text.Encoding.UTF8.GetString(obj.Snapshot.bytes));
                    }
                }
                return;
            };
            GooglePlaySavedGamesManager.ActionGameSaveLoaded += loaded;
            // Only the first listed save is loaded, by its title.
            GooglePlaySavedGamesManager.Instance.LoadSpanshotByName(meta.Title);
        }
        else
        {
            
        }
    }

    void android_save_callback(GP_SpanshotLoadResult res)
    {
        // remove listner
        GooglePlaySavedGamesManager.ActionGameSaveResult -= android_save_callback;

        CLoading.hide();
        if (res.IsSucceeded)
        {
            // On success the upload popup is swapped for its confirmation popup; on failure only
            // the loading indicator is hidden.
            CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_CLOUD_UPLOAD);
            CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_CLOUD_UPLOAD_OK);
        }
        else
        {
        }
    }

    void android_load_callback(GooglePlayResult res)
    {
        // remove listner
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= android_load_callback;

        CLoading.hide();
        if (res.IsSucceeded)
        {
            if (GooglePlaySavedGamesManager.Instance.AvailableGameSaves.Count > 0)
            {
                var meta = GooglePlaySavedGamesManager.Instance.AvailableGameSaves[0];
                // Both listeners are added before the load. android_loaded_callback removes both,
                // while the conflict callback removes only itself.
                GooglePlaySavedGamesManager.ActionConflict += android_conflict_callback;
                GooglePlaySavedGamesManager.ActionGameSaveLoaded += android_loaded_callback;
                GooglePlaySavedGamesManager.Instance.LoadSpanshotByName(meta.Title);
                CLoading.show();
            }
        }
        else
        {
        }
    }

    void android_loaded_callback(GP_SpanshotLoadResult res)
    {
        // remove listner
        GooglePlaySavedGamesManager.ActionGameSaveLoaded -= android_loaded_callback;
        GooglePlaySavedGamesManager.ActionConflict -= android_conflict_callback;

        CLoading.hide();
        if (res.IsSucceeded)
        {
            // Rebuilds the in-memory user from the snapshot's UTF-8 text, the same format that
            // save produced from owner.ToString().
            CSingleton<CUserManager>.Instance.owner.initialize(Encoding.UTF8.GetString(res.Snapshot.bytes));
            
            // destroy ball
            CSingletonMonobehaviour<CCharacterManager>.Instance.destroy(CSingletonMonobehaviour<CPlayManager>.Instance.hitter.gameObject);

            // second instance
            CSingletonMonobehaviour<CPlayManager>.Instance.instance_hitter();

            // 로컬에 저장한다.
            CSingleton<CSaveFileManager>.Instance.save(CSingleton<CUserManager>.Instance.owner.ToString());

            // close all popup
            CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_CLOUD_DOWNLOAD);
            CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_CLOUD_DOWNLOAD_OK);
        }
    }

    void android_conflict_callback(GP_SnapshotConflict result)
    {
        // remove listner
        GooglePlaySavedGamesManager.ActionConflict -= android_conflict_callback;

        CLoading.hide();
        GP_Snapshot local = result.Snapshot;
        GP_Snapshot remote = result.ConflictingSnapshot;

        //just pick one with the latest playtime
        GP_Snapshot resolvedSnapshot = local;
        // The local snapshot is kept when the timestamps are equal; only a strictly newer remote
        // snapshot wins.
        if (local.meta.LastModifiedTimestamp < remote.meta.LastModifiedTimestamp)
        {
            resolvedSnapshot = remote;
        }

        result.Resolve(resolvedSnapshot);
    }
}
