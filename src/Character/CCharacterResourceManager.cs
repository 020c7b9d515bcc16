/*
 * Keeps one object pool per table item idx for character meshes and bats, plus a single shared
 * glove. initialize creates the inactive glove and calls load_all, which builds a pool for each
 * CHARACTER and BAT entry whose prefab loads. pop activates an instance. push reparents the
 * instance under this manager, hides it and pools it. If the glove was inside that object, push
 * also reclaims the glove. CTableManager.items must be filled before initialize runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class CCharacterResourceManager : CSingletonMonobehaviour<CCharacterResourceManager> {

    Dictionary<int, CGameObjectpool<GameObject>> item_pool;

    public GameObject glove {
        get;
        private set;
    }

    public void initialize() {
        GameObject load_obj = Resources.Load("prefabs/Item/Item_glove_001") as GameObject;
        glove = GameObject.Instantiate(load_obj);
        glove.SetActive(false);

        item_pool = new Dictionary<int, CGameObjectpool<GameObject>>();
        load_all();

    }

    void load_all() {

        foreach (KeyValuePair<int, RefItem> iter in CSingletonMonobehaviour<CTableManager>.Instance.items) {

            RefItem refitem = iter.Value;

            GameObject original = null;

            // The folder depends on the type: characters load from prefabs/characters and bats
            // from prefabs/Item.
            if (refitem.item_type == ITEM_TYPE.CHARACTER) {
                // refitem.resource_name 예시 : Char_mh_001. 즉 LoadPrefab 시 마지막이 _001  인  prefab 임.
                original = Resources.Load(string.Format("prefabs/characters/{0}", refitem.resource_name)) as GameObject;

            } else if (refitem.item_type == ITEM_TYPE.BAT) {
                
                // refitem.resource_name 예시 : Item_bat_001. 즉 LoadPrefab 시 마지막이 _001 인  prefab 임.
                original = Resources.Load(string.Format("prefabs/Item/{0}", refitem.resource_name)) as GameObject;

            }
            else if (refitem.item_type == ITEM_TYPE.ITEM) {

                // ITEM and BUFF entries have no model, so they get no pool.
                continue;
            }
            else if (refitem.item_type == ITEM_TYPE.BUFF) {

                continue;
            }

            // A missing prefab, or a type that none of the branches handles, is logged and gets no
            // pool. pop will return null for that idx.
            if (original == null) {

                Debug.LogError("Invalid resource name. idx " + refitem.idx + "   name " + refitem.resource_name);
                continue;
            }

            // Each item pool has a limit of 2, and its factory creates inactive copies parented
            // under this manager.
            CGameObjectpool<GameObject> pool = new CGameObjectpool<GameObject>(2, original, (original_obj) => {

                GameObject new_obj = GameObject.Instantiate<GameObject>(original_obj);
                new_obj.SetActive(false);
                new_obj.transform.parent = transform;

                return new_obj;
            });

            item_pool.Add(iter.Key, pool);
        }
    }

    public GameObject pop(int refitem_idx) {

        // An idx without a pool returns null rather than throwing.
        if(item_pool.ContainsKey(refitem_idx) == false) {
            return null;
        }

        GameObject new_obj = item_pool[refitem_idx].pop();
        new_obj.SetActive(true);

        return new_obj;
    }

    public void push(int refitem_idx, GameObject obj) {

        // Reparenting first detaches the object from the rig, so it is not moved or destroyed
        // along with the rig.
        obj.transform.parent = transform;
        obj.SetActive(false);

        item_pool[refitem_idx].push(obj);

        // IsChildOf is also true for the object itself. The one glove is pulled back when it hung
        // on the returned mesh's hand, so it is free for the next pitcher.
        if (!glove.transform.IsChildOf(obj.transform)) return;
        glove.transform.parent = transform;
        glove.SetActive(false);
    }

    public void attach_glove(Transform lhand) {

        // There is only one glove, so attaching it to a second pitcher moves it off the first.
        glove.transform.parent = lhand;
        glove.transform.localPosition = Vector3.zero;
        glove.transform.localScale = Vector3.one;
        glove.transform.localRotation = Quaternion.Euler(90.0f, -90.0f, 0.0f);

        glove.SetActive(true);
    }
}
