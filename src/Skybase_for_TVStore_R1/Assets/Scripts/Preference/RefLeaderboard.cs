/*
 * Builds one read-only leaderboard record from a table row. It holds an integer index, a
 * leaderboard type matched from the "leaderboard_type" column with BEST_SCORE as the fallback, and
 * an id read from the "google" column.
 */
using UnityEngine;
using System.Collections;

public class RefLeaderboard
{
    public RefLeaderboard(Hashtable row)
    {
        idx = int.Parse(CTableManager.get_data(row, "idx").ToString());
        leaderboard_type = (LEADERBOARD_TYPE)CTableManager.find_matched_type(row, "leaderboard_type", LEADERBOARD_TYPE.BEST_SCORE);
        id = CTableManager.get_data(row, "google").ToString();
    }

    public int idx { get; private set; }
    public LEADERBOARD_TYPE leaderboard_type { get; private set; }
    public string id { get; private set; }
}
