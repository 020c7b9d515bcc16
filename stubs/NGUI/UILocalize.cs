// Stand-in for NGUI's UILocalize: puts the text of its key (Localization.Get) on the UILabel of its
// object when it is enabled and on OnLocalize; a disabled one leaves the label alone.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
    public string key = "";

    void OnEnable() { OnLocalize(); }

    public void OnLocalize()
    {
        if (!enabled || string.IsNullOrEmpty(key)) return;
        UILabel label = GetComponent<UILabel>();
        if (label != null) label.text = Localization.Get(key);
    }
}
