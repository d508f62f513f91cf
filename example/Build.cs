// Makes the scene's objects in code, as a Unity scene would hold them; the example and the tests use it.
using UnityEngine;
using UnityEngine.UI;

static class Build
{
    public static GameObject Make(string name, float x, float y = 0f, string tag = "Untagged", string layer = null, float radius = 0f)
    {
        GameObject obj = new GameObject(name) { tag = tag };
        obj.transform.position = new Vector3(x, y, 0f);
        if (layer != null)
            obj.layer = LayerMask.NameToLayer(layer);
        if (radius > 0f)
            obj.AddComponent<Collider2D>().radius = radius;
        return obj;
    }

    public static Transform Child(GameObject parent, string name, float x, float y)
    {
        Transform child = Make(name, 0f).transform;
        child.parent = parent.transform;
        child.localPosition = new Vector3(x, y, 0f);
        return child;
    }

    // Prefabs are inactive objects; those that fly get a collider and a Rigidbody2D.
    public static GameObject Prefab(string name, float radius = 0f)
    {
        GameObject prefab = Make(name, 0f, radius: radius);
        prefab.SetActive(false);
        if (radius > 0f)
            prefab.AddComponent<Rigidbody2D>();
        return prefab;
    }

    public static GameObject Shot(GameObject prefab, bool playerBullet, bool sword, GameObject dmgFX, GameObject cactiFX)
    {
        Bullet bullet = prefab.AddComponent<Bullet>();
        bullet.PlayerBullet = playerBullet;
        bullet.Sword = sword;
        bullet.DmgFX = dmgFX;
        bullet.CactiFX = cactiFX;
        return prefab;
    }

    // An EnemyBehaviour or EliteBehaviour with its probes and shoot point, on the Enemy layer; the
    // fields are set by name, as the scene's serializer sets them.
    public static T Enemy<T>(string name, float x, float y, string state, GameObject bulletPrefab) where T : MonoBehaviour, new()
    {
        GameObject body = Make(name, x, y, "Enemy", "Enemy", 0.5f);
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<SpriteRenderer>();
        body.AddComponent<EnemyHealth>();
        T behaviour = body.AddComponent<T>();
        void Set(string field, object value) => typeof(T).GetField(field).SetValue(behaviour, value);
        Set("animator", body.AddComponent<Animator>());
        Set("raycastPOS", Child(body, "RaycastPOS", 0.6f, 0f));
        Set("raycastPOS2", Child(body, "RaycastPOS2", 0.6f, -0.3f));
        Set("shootPOS", Child(body, "ShootPOS", 0.7f, 0f));
        Set("Enemy_BulletPrefab", bulletPrefab);
        Set("DefaultEnemyState", System.Enum.Parse(typeof(T).GetField("DefaultEnemyState").FieldType, state));
        return behaviour;
    }

    // A DetectEnemy watching the Enemy layer around x, with its two last blocks, still closed, at
    // x - apart and x + apart.
    public static DetectEnemy Detect(float x, float apart)
    {
        DetectEnemy detect = Make("DetectEnemy", x).AddComponent<DetectEnemy>();
        detect.detectPoint = detect.transform;
        detect.enemyLayer = LayerMask.GetMask("Enemy");
        detect.lastBlock1 = Make("LastBlock1", x - apart);
        detect.lastBlock2 = Make("LastBlock2", x + apart);
        detect.lastBlock1.SetActive(false);
        detect.lastBlock2.SetActive(false);
        return detect;
    }

    // A PrologueUI with its five child Texts, and its PT pointing at a PrologueText.
    public static Text[] Prologue(float x, float y)
    {
        GameObject ui = Make("Prologue", x, y);
        Text[] lines = System.Array.ConvertAll(new[] { "First", "Second", "Third", "Fourth", "Fifth" },
            name => Child(ui, name, 0f, 0f).gameObject.AddComponent<Text>());
        PrologueUI prologue = ui.AddComponent<PrologueUI>();
        typeof(PrologueUI).GetField("PT", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(prologue, Make("PrologueText", x, y).AddComponent<PrologueText>());
        return lines;
    }
}
