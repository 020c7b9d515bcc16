/*
 * Stores a CItemOption for each item idx. get_option and set_option address fields by a string
 * key, and only "exp" is recognised. set_option adds the value to the current exp, capped at 5000,
 * unless init asks it to start from zero.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CItemOptionContainer {

    public Dictionary<int, CItemOption> items {
        get;
        private set;
    }


    public readonly int MAX_ITEM_EXP = 5000;

    public CItemOptionContainer() {

        items = new Dictionary<int, CItemOption>();
    }

    /// <summary>
    /// 서버와 다시 연동한 뒤 초기화 
    /// </summary>
    public void initialize() {
    }

    /// <summary>
    /// 인벤토리에 들어있는 아이템에서 option의 값을 가져온다.
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="option_key"></param>
    /// <returns></returns>
    public int get_option(int idx, string option_key) {

        if (string.IsNullOrEmpty(option_key)) {
            return 0;
        }

        int result = 0;

        // A missing idx or an unrecognised key both give 0.
        if (!items.ContainsKey(idx)) {

        } else if (option_key == "exp") {

            result = items[idx].exp;
        }

        return result;
    }

    /// <summary>
    /// 인벤토리에 들어있는 아이템에서 option의 값을 수정한다.
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="option_key"></param>
    public void set_option(int idx, string option_key , short value , bool init = false) {
        
        if (string.IsNullOrEmpty(option_key)) {
            return;
        }

        short current = 0;

        // A new idx gets a fresh option even when the key is not recognised. Its base is 0, so
        // init matters only for existing entries.
        if (!items.ContainsKey(idx)) {
            items.Add(idx, new CItemOption());
        } else {

            if (option_key == "exp") {
                current = items[idx].exp;
            }

            if(init == true) { // 초기화
                current = 0;
            }
        }        

        if ( option_key == "exp" ) {

            // The sum is computed as int and capped, so 4990 + 20 gives 5000. A negative value
            // lowers exp.
            short new_value = (short)Math.Min(current + value, MAX_ITEM_EXP);

            items[idx].exp = new_value;
        }
    }


    public bool have(int idx) {
        return items.ContainsKey(idx);
    }

    public void clear() {

        items.Clear();
    }
}
