using UnityEngine;

// A bonus target in the stadium (an ad balloon): it drifts sideways and, when a ball breaks it, pays its coins.
public class CObstacleMovement : MonoBehaviour
{
    public BONUS_OBJECT_TYPE ObjectType;

    [SerializeField]
    int coin = 10;

    [SerializeField]
    float speed = 2f;

    [SerializeField]
    float range = 30f;

    float direction = -1f;

    public void apply_random_value()
    {
        speed = Random.Range(1f, 3f);
        direction = Random.Range(0, 2) == 0 ? -1f : 1f;
    }

    void Update()
    {
        Vector3 p = transform.localPosition + Vector3.right * direction * speed * Time.deltaTime;
        if (Mathf.Abs(p.x) > range) p.x = -Mathf.Sign(p.x) * range;
        transform.localPosition = p;
    }

    public void on_broken(Vector3 point)
    {
        if (!gameObject.activeSelf) return;

        CSingletonMonobehaviour<CPlayManager>.Instance.bonus_object_manager.on_broken(coin);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGame>().show_adpoint_effect(coin, Color.yellow, transform, "FX_UI_SHOP_GET_COIN");
        gameObject.SetActive(false);
    }
}
