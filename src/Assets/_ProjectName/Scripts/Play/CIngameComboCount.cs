using UnityEngine;

// The combo counter on the game's scoreboard: shown from the second home run in a row.
public class CIngameComboCount : MonoBehaviour
{
    UILabel num_combo;

    void Awake()
    {
        num_combo = transform.FindChild("num_combo").GetComponent<UILabel>();
    }

    public void refresh()
    {
        update_combo(0);
    }

    public void update_combo(int combo)
    {
        num_combo.text = combo.ToString();
        num_combo.gameObject.SetActive(combo >= 2);
    }
}
