// Stand-in for the Android Native plug-in's Google Play saved games. This device's copy of each
// snapshot is kept in memory, the cloud's in GooglePlaySavedGames.json in the save folder, apart
// from the device's PlayerPrefs: {"<name>": "modified ms|description base64|data base64"}, read at
// each request (another device may change it). A load that finds the two copies differ raises
// ActionConflict. Answers come on the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class GP_SnapshotMeta
{
    public GP_SnapshotMeta(string title, string description, long modified)
    {
        Title = title; Description = description ?? ""; LastModifiedTimestamp = modified;
    }
    public string Title { get; private set; }
    public string Description { get; private set; }
    public long LastModifiedTimestamp { get; private set; }
}

public class GP_Snapshot
{
    public GP_Snapshot(GP_SnapshotMeta meta, byte[] bytes) { this.meta = meta; this.bytes = bytes ?? new byte[0]; }
    public GP_SnapshotMeta meta { get; private set; }
    public byte[] bytes { get; private set; }
}

public class GP_SpanshotLoadResult : GooglePlayResult
{
    public GP_SpanshotLoadResult(GP_Snapshot snapshot, string error) : base(error) { Snapshot = snapshot; }
    public GP_Snapshot Snapshot { get; private set; }
}

/// Snapshot is this device's copy, ConflictingSnapshot the cloud's; Resolve keeps one of them.
public class GP_SnapshotConflict
{
    public GP_SnapshotConflict(GP_Snapshot mine, GP_Snapshot cloud) { Snapshot = mine; ConflictingSnapshot = cloud; }
    public GP_Snapshot Snapshot { get; private set; }
    public GP_Snapshot ConflictingSnapshot { get; private set; }
    public void Resolve(GP_Snapshot chosen) { GooglePlaySavedGamesManager.Instance.resolve(chosen); }
}

public class GooglePlaySavedGamesManager : SA_Singleton<GooglePlaySavedGamesManager>
{
    const string FILE = "GooglePlaySavedGames";

    public static event Action<GooglePlayResult> ActionAvailableGameSavesLoaded;
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded, ActionGameSaveResult;
    public static event Action<GP_SnapshotConflict> ActionConflict;

    /// What LoadAvailableSavedGames found, the latest first.
    public List<GP_SnapshotMeta> AvailableGameSaves { get; private set; } = new List<GP_SnapshotMeta>();
    readonly Dictionary<string, string> device = new Dictionary<string, string>();

    static Hashtable cloud { get { return Engine.load_data(FILE) as Hashtable ?? new Hashtable(); } }
    static string not_signed_in { get { return GooglePlayConnection.Instance.IsConnected ? null : "not signed in"; } }

    public void LoadAvailableSavedGames()
    {
        string error = not_signed_in;
        if (error == null)
            AvailableGameSaves = cloud.Cast<DictionaryEntry>().Select(e => decode((string)e.Key, (string)e.Value).meta).OrderByDescending(m => m.LastModifiedTimestamp).ToList();
        Engine.later(() => ActionAvailableGameSavesLoaded?.Invoke(new GooglePlayResult(error)));
    }

    public void CreateNewSnapshot(string name, string description, Texture2D cover_image, byte[] data, long played_time)
    {
        string error = not_signed_in;
        GP_Snapshot s = null;
        if (error == null)
        {
            s = new GP_Snapshot(new GP_SnapshotMeta(name, description, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()), data);
            store(s);
        }
        Engine.later(() => ActionGameSaveResult?.Invoke(new GP_SpanshotLoadResult(s, error)));
    }

    public void LoadSpanshotByName(string name)
    {
        string error = not_signed_in, copy = cloud[name] as string;
        if (error == null && copy == null) error = "no snapshot named " + name;
        if (error != null)
        {
            Engine.later(() => ActionGameSaveLoaded?.Invoke(new GP_SpanshotLoadResult(null, error)));
            return;
        }
        if (device.TryGetValue(name, out string mine) && mine != copy)
        {
            var conflict = new GP_SnapshotConflict(decode(name, mine), decode(name, copy));
            // With no one to choose, the cloud's copy is kept.
            Engine.later(() => { if (ActionConflict != null) ActionConflict(conflict); else conflict.Resolve(conflict.ConflictingSnapshot); });
            return;
        }
        device[name] = copy;
        GP_Snapshot s = decode(name, copy);
        Engine.later(() => ActionGameSaveLoaded?.Invoke(new GP_SpanshotLoadResult(s, null)));
    }

    /// Keeps the chosen copy on both sides and answers the load with it.
    internal void resolve(GP_Snapshot chosen)
    {
        store(chosen);
        Engine.later(() => ActionGameSaveLoaded?.Invoke(new GP_SpanshotLoadResult(chosen, null)));
    }

    void store(GP_Snapshot s)
    {
        string name = s.meta.Title, code = encode(s);
        device[name] = code;
        Hashtable all = cloud;
        all[name] = code;
        Engine.save_data(FILE, all);
    }

    static string encode(GP_Snapshot s)
    {
        return string.Join("|", s.meta.LastModifiedTimestamp, Convert.ToBase64String(Encoding.UTF8.GetBytes(s.meta.Description)), Convert.ToBase64String(s.bytes));
    }

    static GP_Snapshot decode(string name, string code)
    {
        string[] p = code.Split('|');
        var meta = new GP_SnapshotMeta(name, Encoding.UTF8.GetString(Convert.FromBase64String(p[1])), long.Parse(p[0]));
        return new GP_Snapshot(meta, Convert.FromBase64String(p[2]));
    }
}
