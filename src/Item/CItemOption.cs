/*
 * Holds one item's option values: a single exp field that starts at zero.
 */
using UnityEngine;

public class CItemOption {

    public short exp;

    public CItemOption() {

        exp = 0;
    }
}
