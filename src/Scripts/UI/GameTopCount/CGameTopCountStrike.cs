using UnityEngine;

// The strike marks of the one-out mode on the game's top bar, one for each strike allowed.
public class CGameTopCountStrike : MonoBehaviour
{
    public enum MARK_TYPE : byte
    {
        NONE,
        STRIKE,
    }

    GameObject mark(int index)
    {
        return transform.FindChild("strike" + index).gameObject;
    }

    public void reset()
    {
        for (int i = 0; i < CSingletonMonobehaviour<CPlayManager>.Instance.Mode_One_Out_MaxStrikeCount; i++)
        {
            refresh(i, MARK_TYPE.NONE);
        }
    }

    public void refresh(int index, MARK_TYPE type)
    {
        if (gameObject.activeSelf == false) return;

        mark(index).SetActive(type == MARK_TYPE.STRIKE);
    }
}
