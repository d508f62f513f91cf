/*
 * Gives each test a fresh scene by resetting the engine, the audio singleton and the spawn record,
 * and by sending console output to a private log, so tests must not run in parallel. Tests then
 * advance time with Run and check results with Played, which reads the log, and Copies, which
 * reads the spawn record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Build;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds its scene in code, as a Unity scene would hold it, with an AudioManager whose
// clips are named 0 to 19.
public abstract class Scene
{
    readonly StringWriter log = new StringWriter();
    protected readonly AudioManager Sound;

    protected Scene()
    {
        Engine.Reset();
        AudioManager.mAudioManager_Instance = null;
        Spawned.Made.Clear();
        // This is set before the AudioManager is made, so anything it prints also lands in the
        // log.
        Console.SetOut(log);
        Sound = Make("AudioManager", 0, 500).AddComponent<AudioManager>();
        Sound.audioClips = Enumerable.Range(0, 20).Select(i => new AudioClip(i.ToString())).ToArray();
    }

    // An inactive object whose copies are recorded in Spawned.Made.
    protected static GameObject Prefab(string name, float radius = 0f)
    {
        GameObject prefab = Build.Prefab(name, radius);
        prefab.AddComponent<Spawned>();
        return prefab;
    }

    protected static GameObject BulletPrefab(bool playerBullet, bool sword) =>
        Build.Shot(Prefab("Bullet", 0.1f), playerBullet, sword, Prefab("DmgFX"), Prefab("CactiFX"));

    protected static void Run(float seconds)
    {
        // Time advances in fixed steps of 1/60 s with rounding, so Run(0.5f) steps 30 frames.
        for (int frame = 0; frame < Math.Round(seconds * 60f); frame++)
            Engine.Step(1f / 60f);
    }

    /// <summary>
    /// It matches the end of each line, so Played(1) does not count a line ending in "sound: 11".
    /// </summary>
    protected int Played(int clip) => log.ToString().Split('\n').Count(line => line.TrimEnd().EndsWith("sound: " + clip));

    protected static List<GameObject> Copies(string name) => Spawned.Made.FindAll(o => o.name == name + "(Clone)");
}

public class Spawned : MonoBehaviour
{
    public static readonly List<GameObject> Made = new List<GameObject>();

    void Awake()
    {
        // Inactive objects, such as prefabs, are not recorded.
        if (gameObject.activeSelf)
            Made.Add(gameObject);
    }
}
