/*
 * Spawns a random set of bonus objects from one prefab that load instantiates and keeps inactive,
 * so load must run before generate. generate groups the prefab's CObstacleMovement children by
 * BONUS_OBJECT_TYPE and keeps every GO_LEFT object active. For each other type it activates as
 * many randomly picked objects as the level's RefBonusStage quantity gives. Coins passed to
 * on_broken add up in prize_coin until the next generate resets it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CBonusObjectManager : MonoBehaviour
{
    public int prize_coin { get; private set; }

    private GameObject root;

    public void load()
    {
        root = Instantiate(Resources.Load("prefabs/bonus_objects")) as GameObject;
        root.SetActive(false);
    }

    public void generate(int account_level)
    {
        prize_coin = 0;
        root.SetActive(true);

        Dictionary<BONUS_OBJECT_TYPE, List<CObstacleMovement>> list = new Dictionary<BONUS_OBJECT_TYPE, List<CObstacleMovement>>();
        // Including inactive children lets objects hidden by an earlier generate be found and
        // switched again.
        CObstacleMovement[] movements = root.GetComponentsInChildren<CObstacleMovement>(true);
        for (int i = 0, count = movements.Length; i < count; i++)
        {
            if (movements[i].ObjectType == BONUS_OBJECT_TYPE.GO_LEFT)
            {
                movements[i].gameObject.SetActive(true);
            }
            else
            {
                movements[i].gameObject.SetActive(false);
            }

            if (!list.ContainsKey(movements[i].ObjectType))
            {
                list.Add(movements[i].ObjectType, new List<CObstacleMovement>());
            }

            list[movements[i].ObjectType].Add(movements[i]);
        }

        RefBonusStage ref_bonus_stage = RefBonusStage.find(account_level);
        foreach (BONUS_OBJECT_TYPE type in System.Enum.GetValues(typeof(BONUS_OBJECT_TYPE)))
        {
            if (type == BONUS_OBJECT_TYPE.GO_LEFT)
            {
                continue;
            }

            int quantity = ref_bonus_stage.get_quantity(type);
            if (quantity <= 0)
            {
                continue;
            }

            for (int i = 0; i < quantity; i ++)
            {
                CObstacleMovement obstacle = list[type][Random.Range(0, list[type].Count)];
                obstacle.gameObject.SetActive(true);
                // Removing the pick keeps it from being chosen twice; a quantity of 3 from 5
                // candidates turns on 3 different objects.
                list[type].Remove(obstacle);
            }
        }
    }

    public void on_broken(int coin)
    {
        prize_coin += coin;
    }

    public void hide_all()
    {
        root.SetActive(false);
    }
}
