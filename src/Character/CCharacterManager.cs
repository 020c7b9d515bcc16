/*
 * Pools player rigs instantiated from a single prefab and hands them out dressed with character
 * and bat items. initalize must run first. It builds a pool with a limit of 50 whose factory makes
 * inactive copies under this manager. Every public create method picks table indices, random ones
 * from the shop lists for the random variants, and funnels into the private create_character. That
 * method pops a rig, attaches items for positive indices, restarts the rig and tracks it in
 * used_objects. destroy returns the rig's parts to their resource pools and the rig to this pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CCharacterManager : CSingletonMonobehaviour<CCharacterManager> {

    CGameObjectpool<GameObject> character_pool;
    List<GameObject> used_objects;

    public void initalize() {
        GameObject original   = Resources.Load("prefabs/characters/player") as GameObject;
        short limit_pool_size = 50;

        // 캐릭터 pool 은 최초 초기화 시 만들어줌
        character_pool = new CGameObjectpool<GameObject>(limit_pool_size, original, (original_obj) => {

            GameObject new_obj = GameObject.Instantiate<GameObject>(original_obj);
            new_obj.SetActive(false);
            new_obj.transform.parent = transform;

            return new_obj;
        });

        used_objects = new List<GameObject>();
    }

    // hitter
    public CCharacter create_random_hitter() {

        // Random.Range with ints excludes the maximum, giving 0..Count-1. An empty shop list
        // leaves index 0, which is out of range.
        int rand_char_index = UnityEngine.Random.Range(0, CSingletonMonobehaviour<CTableManager>.Instance.shop_character.Count);
        int rand_bat_index = UnityEngine.Random.Range(0, CSingletonMonobehaviour<CTableManager>.Instance.shop_bat.Count);

        return create_hitter(CSingletonMonobehaviour<CTableManager>.Instance.shop_character[rand_char_index].idx, CSingletonMonobehaviour<CTableManager>.Instance.shop_bat[rand_bat_index].idx);
    }

    // pitcher
    public CCharacter create_random_pitcher() {

        // Only shop characters flagged as pitchers are candidates.
        List<RefItem> pitchers = CSingletonMonobehaviour<CTableManager>.Instance.shop_character.FindAll( (obj) => {
            return obj.pitcher == true;
        });

        int rand_pitcher_index = UnityEngine.Random.Range(0, pitchers.Count);

        return create_pitcher(pitchers[rand_pitcher_index].idx);
    }

    public CCharacter create_hitter(int char_idx, int bat_idx) {

        return create_character(char_idx, bat_idx);
    }

    public CCharacter create_pitcher(int char_idx) {

        // A bat idx of 0 means no bat. The glove needs lhand_bone, which exists only after a
        // character mesh is attached, so char_idx must be positive.
        CCharacter creatd_char = create_character(char_idx, 0);

        CSingletonMonobehaviour<CCharacterResourceManager>.Instance.attach_glove(creatd_char.lhand_bone);

        return creatd_char;
    }

    // CBallMachine 에서 batter 가 등장할 때 사용 함.
    // 타격을 할 때 bat 어태치를 위해 bat_index 를 추가함.
    public CCharacter create_bat(int bat_idx) {

        // A char idx of 0 leaves the rig without a body mesh, so only the bat is attached.
        return create_character(0, bat_idx);
    }

    // 캐릭터 매니서 콜 한 곳 : 추가된 커스텀 캐릭터, 타자 ( BattleSceneMain.start_battle )
    public CCharacter create_character(int char_idx) {
        
        return create_character(char_idx, 0);
    }

    CCharacter create_character(int char_idx, int bat_idx) {

        GameObject new_obj = character_pool.pop();

        // Indices of 0 or below mean "none" and skip the attach.
        if (char_idx > 0)
            new_obj.GetComponent<CCharacter>().attach_character(char_idx);

        if (bat_idx > 0)
            new_obj.GetComponent<CCharacter>().attach_bat(bat_idx);

        // Toggling active state restarts the rig, including when no item was attached.
        new_obj.gameObject.SetActive(false);
        new_obj.gameObject.SetActive(true);

        // destroy_all walks this list, and destroy removes from it.
        used_objects.Add(new_obj);

        return new_obj.GetComponent<CCharacter>();
    }	
	
    // battle 종료시 호출
	public void destroy( GameObject obj ) {

        // Parts are returned to their resource pools before the rig is hidden and pooled, so a
        // reused rig starts empty.
        obj.GetComponent<CCharacter>().clear_resources();
        used_objects.Remove(obj);
        obj.SetActive(false);

        character_pool.push(obj);
    }

    // 이건 일단 사용하지 않는다.
    public void destroy_all() {

        // Every tracked rig is returned the same way destroy does it, and the list is emptied
        // afterwards.
        for ( int i = 0; i < used_objects.Count; i++ ) {

            used_objects[i].GetComponent<CCharacter>().clear_resources();
            used_objects[i].SetActive(false);
            character_pool.push(used_objects[i]);
        }
        used_objects.Clear();
    }
}
