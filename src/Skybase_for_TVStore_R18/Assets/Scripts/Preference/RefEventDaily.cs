/*
 * Defines one daily event row: title, description, a condition counted per game or in total, and a
 * coin or rune reward. The enum columns are matched by name, with PER_GAME and COIN as fallbacks.
 * The amount is read from the "reward_amount" column into the reward property.
 */
using UnityEngine;
using System.Collections;

public class RefEventDaily
{
    public RefEventDaily(Hashtable row)
    {
        idx = int.Parse(CTableManager.get_data(row, "idx").ToString());
        title = CTableManager.get_data(row, "title").ToString();
        desc = CTableManager.get_data(row, "desc").ToString();
        condition_type = (CONDITION_TYPE)CTableManager.find_matched_type(row, "condition_type", CONDITION_TYPE.PER_GAME);
        condition = int.Parse(CTableManager.get_data(row, "condition").ToString());
        reward_type = (REWARD_TYPE)CTableManager.find_matched_type(row, "reward_type", REWARD_TYPE.COIN);
        reward = int.Parse(CTableManager.get_data(row, "reward_amount").ToString());
    }

    public int idx { get; private set; }
    public string title { get; private set; }
    public string desc { get; private set; }
    public CONDITION_TYPE condition_type { get; private set; }
    public int condition { get; private set; }
    public REWARD_TYPE reward_type { get; private set; }
    public int reward { get; private set; }

    /// <summary>
    /// Declared as byte, so the values are 0 for PER_GAME and 1 for TOTAL.
    /// </summary>
    public enum CONDITION_TYPE : byte
    {
        PER_GAME, TOTAL
    }

    /// <summary>
    /// Byte-backed, with COIN = 0 and RUNE = 1.
    /// </summary>
    public enum REWARD_TYPE : byte
    {
        COIN, RUNE
    }
}
