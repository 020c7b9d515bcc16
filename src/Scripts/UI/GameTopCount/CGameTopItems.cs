using UnityEngine;

// The consumable items taken into the game, shown on the game's top bar.
public class CGameTopItems : MonoBehaviour
{
    public void refresh()
    {
        var items = CSingletonMonobehaviour<CPlayManager>.Instance.will_consume_item_idx.FindAll(idx => idx < 800000);
        for (int i = 0; i < 4; i++)
        {
            Transform slot = transform.FindChild("item" + (i + 1));
            slot.gameObject.SetActive(i < items.Count);
            if (i < items.Count)
            {
                slot.GetComponent<UISprite>().spriteName = CSingletonMonobehaviour<CTableManager>.Instance.items[items[i]].resource_name;
            }
        }
    }
}
