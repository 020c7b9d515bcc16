/*
 * Shows one item in a cover-flow list as a live 3D model, a character or a bat, with a shadow
 * beneath it. set_item must run before refresh, because refresh reads ref_item and the cached
 * character. refresh asks CItemSelect's coverflow whether this slot is the centred one. It then
 * picks colour and scale: owned or centred items get the basic shader, and only the centred slot
 * is enlarged.
 */
using UnityEngine;

[RequireComponent(typeof(CCoverFlowColor))]
[RequireComponent(typeof(CCoverFlowScale))]
public class CCoverFlowSlot : UIWidget
{
    public RefItem ref_item { get; private set; }
    CCharacter character;
    Transform offset;

    CCoverFlowColor coverflow_color;
    CCoverFlowScale coverflow_scale;

	void Awake()
    {
        coverflow_color = gameObject.GetComponent<CCoverFlowColor>();
        coverflow_scale = gameObject.GetComponent<CCoverFlowScale>();
    }

    /// <summary>
    /// Characters are first reset to STAND_READY. Only an owned, centred character is switched to
    /// STAND_NORMAL, so unowned characters stay in the ready pose even when centred.
    /// </summary>
    public void refresh()
    {
        if (ref_item.item_type == ITEM_TYPE.CHARACTER)
            character.play_animation(ANIMATION_TYPE.STAND_READY, 0);

        if (CSingleton<CUserManager>.Instance.owner.item_manager.inventory.items.ContainsKey(ref_item.idx))
        {
            coverflow_color.change_color(CCoverFlowColor.COLOR_TYPE.BASIC, ref_item.shader_basic);

            if( CSingletonMonobehaviour<CUIManager>.Instance.get_component<CItemSelect>().coverflow.get_current_object() == gameObject )
            {
                coverflow_scale.change_scale(true);

                if (ref_item.item_type == ITEM_TYPE.CHARACTER)
                    character.play_animation(ANIMATION_TYPE.STAND_NORMAL, 0);
            }
            else
            {
                coverflow_scale.change_scale(false);
            }
        }
        else
        {
            // An item the owner lacks still shows in full colour while centred, and turns gray
            // with the gray shader once it leaves the centre.
            if (CSingletonMonobehaviour<CUIManager>.Instance.get_component<CItemSelect>().coverflow.get_current_object() == gameObject)
            {
                coverflow_color.change_color(CCoverFlowColor.COLOR_TYPE.BASIC, ref_item.shader_basic);
                coverflow_scale.change_scale(true);
            }
            else
            {
                coverflow_color.change_color(CCoverFlowColor.COLOR_TYPE.GRAY, ref_item.shader_gray);
                coverflow_scale.change_scale(false);
            }
        }
    }

    public void set_offset(Vector3 pos, Vector3 rot, Vector3 scale)
    {
        offset = this.transform.FindChild("offset");

        offset.localPosition = pos;
        offset.localEulerAngles = rot;
        offset.localScale = scale;
    }

    /// <summary>
    /// Builds the model through CCharacterManager by the item's idx and parents it under the
    /// "offset" child with an identity local transform. Later set_offset calls therefore move the
    /// model as well.
    /// </summary>
    public void set_item(RefItem item, GameObject shadow)
    {
        ref_item = item;

        GameObject model = null;

        if (item.item_type == ITEM_TYPE.CHARACTER)
        {
            var character = CSingletonMonobehaviour<CCharacterManager>.Instance.create_character(ref_item.idx);
            model = character.gameObject;
        }
        else if (item.item_type == ITEM_TYPE.BAT)
        {
            var bat = CSingletonMonobehaviour<CCharacterManager>.Instance.create_bat(ref_item.idx);
            model = bat.gameObject;
        }

        model.transform.parent = this.transform.FindChild("offset");

        model.transform.localPosition = Vector3.zero;
        model.transform.localEulerAngles = Vector3.zero;
        model.transform.localScale = Vector3.one;


        // The shadow argument is a source object. Each slot instantiates its own copy, places it
        // 40 units below the slot origin and scales it to 136 by 136.
        var shadow_ = Instantiate(shadow);

        shadow_.transform.parent = this.transform;

        shadow_.transform.localPosition = new Vector3(0, -40, 0);
        shadow_.transform.localEulerAngles = Vector3.zero;
        shadow_.transform.localScale = new Vector3(136, 1, 136);


        // GetComponentsInChildren includes the model root, so the whole model hierarchy moves to
        // the UI layer. The shadow copy is not touched.
        foreach (var transform in model.GetComponentsInChildren<Transform>())
            transform.gameObject.layer = (int)LAYER.UI;

        // Bats are built by create_bat, so this lookup may find no CCharacter. refresh only uses
        // the field when the item type is CHARACTER.
        this.character = model.GetComponent<CCharacter>();
    }

    public void set_enable(bool flag)
    {
        this.gameObject.SetActive(flag);
    }
}
