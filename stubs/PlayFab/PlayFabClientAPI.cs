// Stand-in for the PlayFab client SDK: a login that answers through its callback on the next frame,
// and the title data, each key K being the setting (environment variable) PLAYFAB_<K in capitals>,
// e.g. latest_version = PLAYFAB_LATEST_VERSION; an unset one is not in the title data.
using System;
using System.Collections.Generic;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        static string player_id;

        public static bool IsClientLoggedIn() { return player_id != null; }

        /// Logs in the player of this id and answers with it.
        public static void LoginWithCustomID(string custom_id, Action<string> on_success, Action<string> on_error)
        {
            player_id = custom_id;
            UnityEngine.Engine.later(() => on_success?.Invoke(custom_id));
        }

        /// Not logged in, it fails.
        public static void GetTitleData(List<string> keys, Action<Dictionary<string, string>> on_success, Action<string> on_error)
        {
            if (!IsClientLoggedIn())
            {
                UnityEngine.Engine.later(() => on_error?.Invoke("not logged in"));
                return;
            }
            var data = new Dictionary<string, string>();
            foreach (string key in keys)
            {
                string value = Environment.GetEnvironmentVariable("PLAYFAB_" + key.ToUpperInvariant());
                if (!string.IsNullOrEmpty(value)) data[key] = value;
            }
            UnityEngine.Engine.later(() => on_success?.Invoke(data));
        }
    }
}
