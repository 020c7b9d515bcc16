using UnityEngine;

// The game's scene, as Unity would load it: the root objects the scripts look for. The scene file
// itself is not written; each object is a placeholder, so its unwritten parts are made on demand.
public static class GameScene
{
    public static void load()
    {
        GameObject camera = GameObject.create_placeholder("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0f, 1.6f, -4f);

        GameObject.create_placeholder("aim");
        GameObject.create_placeholder("Canvas");
        GameObject.create_placeholder("CameraRoot").AddComponent<CCameraRoot>();
        GameObject.create_placeholder("CameraRoot_UI_3D").AddComponent<CCameraRoot_UI_3D>();
        GameObject.create_placeholder("CameraRoot_UI_BACK").AddComponent<CCameraRoot_UI_BACK>();
        GameObject.create_placeholder("CEffectManager").AddComponent<CEffectManager>();
        GameObject.create_placeholder("CPhotonNetworkManager").AddComponent<CPhotonNetworkManager>();

        build_stadium();
        build_ball_paths();

        GameObject.create_placeholder("CGameManager").AddComponent<CGameManager>();
    }

    /// The zones a hit ball is judged by, as boxes every 10 degrees of the field (foul lines at 45):
    /// the fence at 100 m, 4 m high; the stands behind it in five rising rows; the space beyond them.
    static void build_stadium()
    {
        for (int angle = -40; angle <= 40; angle += 10)
        {
            zone("fense", angle, 100f, 0f, new Vector3(18f, 4f, 1f));
            for (int row = 0; row < 5; row++)
                zone("stadium", angle, 103f + 4f * row, 4f, new Vector3(20f, 3f + 3f * row, 4f));
            zone("homerun", angle, 135f, 0f, new Vector3(26f, 80f, 30f));
        }
    }

    static void zone(string layer, float angle, float radius, float bottom, Vector3 size)
    {
        var go = new GameObject(layer) { layer = LayerMask.NameToLayer(layer) };
        go.transform.rotation = Quaternion.Euler(0f, angle, 0f);
        go.transform.position = go.transform.rotation * new Vector3(0f, bottom + size.y / 2f, radius);
        go.AddComponent<BoxCollider>().size = size;
    }

    /// The pitches' paths from the pitcher's hand past the plate, one per ball type.
    static void build_ball_paths()
    {
        Vector3 hand = new Vector3(0f, 1.8f, 18.5f);
        path("fastball", hand, new Vector3(0f, 1.3f, 9f), new Vector3(0f, 0.8f, 0f), new Vector3(0f, 0.6f, -3f));
        path("curve", hand, new Vector3(0.6f, 1.9f, 9f), new Vector3(0.1f, 0.7f, 0f), new Vector3(0f, 0.4f, -3f));
        path("slider", hand, new Vector3(-0.6f, 1.4f, 9f), new Vector3(-0.2f, 0.8f, 0f), new Vector3(-0.4f, 0.7f, -3f));
        path("folk", hand, new Vector3(0f, 1.6f, 9f), new Vector3(0f, 0.6f, 0f), new Vector3(0f, 0.2f, -3f));
        path("magic", hand, new Vector3(1f, 1.5f, 12f), new Vector3(-1f, 1.2f, 6f), new Vector3(0f, 0.8f, 0f), new Vector3(0f, 0.6f, -3f));
        path("magic2", hand, new Vector3(0f, 2.6f, 12f), new Vector3(0f, 0.4f, 6f), new Vector3(0f, 0.8f, 0f), new Vector3(0f, 0.6f, -3f));
        path("magic3", hand, new Vector3(-1f, 1.2f, 12f), new Vector3(1f, 1.5f, 6f), new Vector3(0f, 0.8f, 0f), new Vector3(0f, 0.6f, -3f));
    }

    static void path(string name, params Vector3[] nodes)
    {
        iTweenPath p = new GameObject("path_" + name).AddComponent<iTweenPath>();
        p.pathName = name;
        p.nodes.AddRange(nodes);
    }
}
