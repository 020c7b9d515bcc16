/*
 * Shows a tier badge built from three objects: a class image, a tier sprite and a separate rookie
 * marker. show looks up the normal-size resource name for a rank. The rookie name shows only the
 * marker, and any other name is set on the tier sprite, which is shown with the class image. hide
 * turns all three off.
 */
using UnityEngine;

public class CNetworkingTier
{
    private Transform img_class;
    private UISprite tier;
    private Transform rookie;

    public CNetworkingTier(Transform root)
    {
        img_class = root.FindChild("img");
        tier = root.FindChild("class").GetComponent<UISprite>();
        rookie = root.FindChild("rookie");
    }

    /// <summary>
    /// An alternative to the name lookup, for callers that already hold the three transforms.
    /// </summary>
    public CNetworkingTier(Transform img_class, Transform tier, Transform tier_rookie)
    {
        this.img_class = img_class;
        this.tier = tier.GetComponent<UISprite>();
        this.rookie = tier_rookie;
    }

    public void hide()
    {
        img_class.gameObject.SetActive(false);
        tier.gameObject.SetActive(false);
        rookie.gameObject.SetActive(false);
    }

    public void show(long rank)
    {
        string str = RefNetworkTier.get_resource_name(rank, RefNetworkTier.TIRE_SIZE.NORMAL);

        if (str == "g_rookie") {
            img_class.gameObject.SetActive(false);
            tier.gameObject.SetActive(false);
            rookie.gameObject.SetActive(true);
        }
        else {
            tier.spriteName = str;
            tier.MakePixelPerfect();
            img_class.gameObject.SetActive(true);
            tier.gameObject.SetActive(true);
            rookie.gameObject.SetActive(false);
        }
    }
}
