/*
 * Connects to Google Play through the SA_Singleton GooglePlayConnection and GooglePlayManager for
 * sign-in and achievements. It also unlocks achievements defined in CTableManager from play
 * results. The four static coroutines share one pattern. Each walks the achievement table in order
 * for a single type and skips indices already in is_open_achievements. It stops at the first row
 * whose condition exceeds the player's value, unlocks each row before that and records its index.
 * is_open_achievements lives only in memory and starts empty in Awake.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class CAchievementManager : CSingletonMonobehaviour<CAchievementManager> {

    /// <summary>
    /// The list holds indices into the achievement table, not achievement ids.
    /// </summary>
    public List<int> is_open_achievements;

    void Awake() {

        is_open_achievements = new List<int>();
        is_open_achievements.Clear();
    }
    #region in_button

    public void initialize() {
        
    }

    public void sign_in() {
        SA_Singleton<GooglePlayConnection>.Instance.Connect();
    }

    public void sign_out() {
        SA_Singleton<GooglePlayConnection>.Instance.Disconnect();

    }

    public bool is_signed_in() {
        return SA_Singleton<GooglePlayConnection>.Instance.IsConnected;
    }

    #endregion

    #region each_button

    public void show() {
        SA_Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();
    }

    public void increase_achievement(string id) {
        SA_Singleton<GooglePlayManager>.Instance.IncrementAchievementById(id, 1);
    }

    public void increase_achievement(string id, int num_steps) {
        SA_Singleton<GooglePlayManager>.Instance.IncrementAchievementById(id, num_steps);
    }

    public void unlock_achievement(string id) {
        SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(id);
    }
    #endregion

    #region routine

    /// <summary>
    /// Because this coroutine is static, a MonoBehaviour must run it with StartCoroutine.
    /// </summary>
    public static IEnumerator send_best_distance() {
        
        // i_max is read once, when the loop starts.
        for (int i = 0, i_max = CSingletonMonobehaviour<CTableManager>.Instance.achievement.Count; i < i_max; i++) {

            if( CSingletonMonobehaviour<CTableManager>.Instance.achievement[i].achievement_type != ACHIEVEMENT_TYPE.BEST_DISTANCE) {
                continue;
            }

            if( CSingletonMonobehaviour<CAchievementManager>.Instance.is_open_achievements.Contains(i) ) {
                continue;
            }

            // The loop breaks instead of continuing, so rows of a type must be in ascending
            // condition order. For example, conditions 100, 200 and 500 with a distance of 250
            // unlock 100 and 200, then stop at 500.
            if (CSingletonMonobehaviour<CTableManager>.Instance.achievement[i].condition > CSingletonMonobehaviour<CPlayManager>.Instance.play_record.distance ) {
                break;
            }

            CSingletonMonobehaviour<CAchievementManager>.Instance.unlock_achievement(CSingletonMonobehaviour<CTableManager>.Instance.achievement[i].id);

            CSingletonMonobehaviour<CAchievementManager>.Instance.is_open_achievements.Add(i);

            // The pause comes only after an unlock, so skipped rows cost no frames. Unlock calls
            // are spaced 0.02 seconds apart.
            yield return new WaitForSeconds(0.02f);
        }

    }

    public static IEnumerator send_best_combo() {
        
        for (int i = 0, i_max = CSingletonMonobehaviour<CTableManager>.Instance.achievement.Count; i < i_max; i++) {

            if (CSingletonMonobehaviour<CTableManager>.Instance.achievement[i].achievement_type != ACHIEVEMENT_TYPE.BEST_COMBO) {
                continue;
            }

            if (CSingletonMonobehaviour<CAchievementManager>.Instance.is_open_achievements.Contains(i)) {
                continue;
            }

            // Compares against the best combo of the current play record.
            if ( CSingletonMonobehaviour<CTableManager>.Instance.achievement[i].condition > CSingletonMonobehaviour<CPlayManager>.Instance.play_record.best_combo) {
                break;
            }

            CSingletonMonobehaviour<CAchievementManager>.Instance.unlock_achievement(CSingletonMonobehaviour<CTableManager>.Instance.achievement[i].id);

            CSingletonMonobehaviour<CAchievementManager>.Instance.is_open_achievements.Add(i);


            yield return new WaitForSeconds(0.02f);
        }

    }

    public static IEnumerator send_total_homerun() {

        // The total is the stored lifetime count plus this play's homeruns. For example, 40 + 3 =
        // 43 unlocks every remaining row up to condition 43.
        int total_homerun = CSingleton<CUserManager>.Instance.owner.total_homerun + CSingletonMonobehaviour<CPlayManager>.Instance.play_record.homerun;

        for (int i = 0, i_max = CSingletonMonobehaviour<CTableManager>.Instance.achievement.Count; i < i_max; i++) {

            if (CSingletonMonobehaviour<CTableManager>.Instance.achievement[i].achievement_type != ACHIEVEMENT_TYPE.TOTAL_HOMERUN) {
                continue;
            }

            if (CSingletonMonobehaviour<CAchievementManager>.Instance.is_open_achievements.Contains(i)) {
                continue;
            }

            if (CSingletonMonobehaviour<CTableManager>.Instance.achievement[i].condition > total_homerun) {
                break;
            }

            CSingletonMonobehaviour<CAchievementManager>.Instance.unlock_achievement(CSingletonMonobehaviour<CTableManager>.Instance.achievement[i].id);

            CSingletonMonobehaviour<CAchievementManager>.Instance.is_open_achievements.Add(i);


            yield return new WaitForSeconds(0.02f);
        }

    }

    public static IEnumerator send_total_distance() {

        // Distance works the same way: the stored lifetime distance plus this play's distance.
        int total_distance = CSingleton<CUserManager>.Instance.owner.total_distance + CSingletonMonobehaviour<CPlayManager>.Instance.play_record.distance;

        for (int i = 0, i_max = CSingletonMonobehaviour<CTableManager>.Instance.achievement.Count; i < i_max; i++) {

            if (CSingletonMonobehaviour<CTableManager>.Instance.achievement[i].achievement_type != ACHIEVEMENT_TYPE.TOTAL_DISTANCE) {
                continue;
            }

            if (CSingletonMonobehaviour<CAchievementManager>.Instance.is_open_achievements.Contains(i)) {
                continue;
            }

            if (CSingletonMonobehaviour<CTableManager>.Instance.achievement[i].condition > total_distance) {
                break;
            }

            CSingletonMonobehaviour<CAchievementManager>.Instance.unlock_achievement(CSingletonMonobehaviour<CTableManager>.Instance.achievement[i].id);

            CSingletonMonobehaviour<CAchievementManager>.Instance.is_open_achievements.Add(i);


            yield return new WaitForSeconds(0.02f);
        }
    }
    
    #endregion
 }
