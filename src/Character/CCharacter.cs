/*
 * A character rig whose body mesh and bat are pooled objects borrowed from
 * CCharacterResourceManager. attach_character and attach_bat return any current object to its
 * pool, pop the new one, parent it under the rig or the prop bone and record its table entry.
 * refresh_animator then re-collects the Animators and toggles the object so they pick up the new
 * hierarchy. play_animation looks up a clip name by animation type and gender in CTableManager and
 * plays it on every Animator that has a controller. clear_resources hands both parts back to their
 * pools.
 */
using UnityEngine;

public class CCharacter : MonoBehaviour {

    public Transform rhand_bone {
        get;
        private set;
    }
    public Transform lhand_bone {
        get;
        private set;
    }

    [SerializeField]
    Transform prop_bone;

    /// <summary>
    /// Cached in Awake and rebuilt after every attach or detach. The state-info getters read only
    /// the first entry.
    /// </summary>
    Animator[] animators;

    GameObject item_character;
    RefItem refitem_char;
    GameObject item_bat;
    RefItem refitem_bat;

    /// <summary>
    /// Set only by attach_character, from the mesh name. Until a character is attached it keeps its
    /// default value.
    /// </summary>
    GENDER gender;

    public enum CHARACTER_TYPE : byte {
        PITCHER,
        HITTER
    }

    void Awake() {

        animators = GetComponentsInChildren<Animator>();
    }

    public void play_animation(ANIMATION_TYPE animation_type, int index = 0) {
        string name;

        // The same table row holds separate male and female clip names, picked by the attached
        // mesh's gender.
        if (gender == GENDER.MALE) {
            name = CSingletonMonobehaviour<CTableManager>.Instance.animations[animation_type].get_clips(index).male;
        } else {
            name = CSingletonMonobehaviour<CTableManager>.Instance.animations[animation_type].get_clips(index).female;
        }
       
        play_animation(name);
    }
        
    public void play_animation(ANIMATION_TYPE animation_type, LOOP_TYPE loop_type) {
        play_animation(animation_type, 0);
    }

    void play_animation(string name) {

        for (int i = 0; i < animators.Length; i++) {

            // Animators without a controller have no states to play, so they are skipped.
            if (animators[i].runtimeAnimatorController != null) {

                // Layer 0 at normalized time 0 restarts the state from its beginning, even if it
                // is already playing.
                animators[i].Play(name, 0, 0);
            }
        }
    }

    /// <summary>
    /// At least one Animator must be found under the rig for these getters to work.
    /// </summary>
    public AnimatorStateInfo get_current_animator_state_info() {
        return animators[0].GetCurrentAnimatorStateInfo(0);
    }

    public AnimatorStateInfo get_next_animator_state_info() {
        return animators[0].GetNextAnimatorStateInfo(0);
    }

    public void stop() {
        for (int i = 0; i < animators.Length; i++) {

            animators[i].Stop();
        }
    }

    /// <summary>
    /// Any item type other than CHARACTER is treated as a bat.
    /// </summary>
    public void attach_item(short idx) {

        if (CSingletonMonobehaviour<CTableManager>.Instance.items[idx].item_type == ITEM_TYPE.CHARACTER)
            attach_character(idx);
        else
            attach_bat(idx);
    }

    /// <summary>
    /// Only CHARACTER and BAT have a restore path. Other types only refresh the Animators.
    /// </summary>
    public void detatch_item(ITEM_TYPE item_type) {

        if (item_type == ITEM_TYPE.CHARACTER) {
            restore_character();
        } else if (item_type == ITEM_TYPE.BAT) {
            restore_bat();
        }

        refresh_animator();
    }

    public void attach_character(int idx) {

        // The previous mesh goes back to the pool under its own table idx before the new one is
        // taken.
        if (item_character != null)
            CSingletonMonobehaviour<CCharacterResourceManager>.Instance.push(refitem_char.idx, item_character);

        // pop returns null for an idx with no pool, so idx must be a CHARACTER item that loaded
        // successfully.
        GameObject mesh = CSingletonMonobehaviour<CCharacterResourceManager>.Instance.pop(idx);

        // A mesh named "Char_fm_002(Clone)" gives FEMALE, and "Char_mh_001(Clone)" gives MALE.
        gender = mesh.name.Contains("Char_fm") == true ? GENDER.FEMALE : GENDER.MALE;
        // The hand bones are looked up inside the new mesh. create_pitcher later hangs the glove
        // on lhand_bone.
        rhand_bone = CMirotraUtility.find_about_all_children(mesh, "Char_Bip001 R Hand").transform;
        lhand_bone = CMirotraUtility.find_about_all_children(mesh, "Char_Bip001 L Hand").transform;

        mesh.transform.parent = transform;
        mesh.transform.localPosition = Vector3.zero;
        mesh.transform.localScale = Vector3.one;
        mesh.transform.localRotation = Quaternion.identity;

        refitem_char = CSingletonMonobehaviour<CTableManager>.Instance.items[idx];
        item_character = mesh;

        refresh_animator();
    }

    public void attach_bat(int idx) {

        if (item_bat != null)
            CSingletonMonobehaviour<CCharacterResourceManager>.Instance.push(refitem_bat.idx, item_bat);

        GameObject bat = CSingletonMonobehaviour<CCharacterResourceManager>.Instance.pop(idx);

        bat.transform.parent = prop_bone;
        bat.transform.localPosition = Vector3.zero;
        bat.transform.localScale = Vector3.one;
        // The fixed Euler rotation (0, 90, 90) aligns the bat with the prop bone.
        bat.transform.localRotation = Quaternion.Euler(0.0f, 90.0f, 90.0f);

        refitem_bat = CSingletonMonobehaviour<CTableManager>.Instance.items[idx];
        item_bat = bat;

        refresh_animator();
    }

    void refresh_animator() {

        animators = GetComponentsInChildren<Animator>();

        // Deactivating and reactivating makes the Animators re-initialize against the changed
        // children.
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }
  
    void restore_character() {

        if (item_character != null) {
            CSingletonMonobehaviour<CCharacterResourceManager>.Instance.push(refitem_char.idx, item_character);
            // The references are cleared so that a second restore or clear_resources call does
            // nothing.
            refitem_char = null;
            item_character = null;
        }
    }

    void restore_bat() {

        if (item_bat != null) {
            CSingletonMonobehaviour<CCharacterResourceManager>.Instance.push(refitem_bat.idx, item_bat);
            refitem_bat = null;
            item_bat = null;
        }
    }

    public void clear_resources() {
        restore_character();
        restore_bat();
    }
}
