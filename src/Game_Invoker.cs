using System.Collections.Generic;
using UnityEngine;

public delegate void Invokable();

/// <summary>
/// Calls a method after a delay in real (unscaled) time, so it also runs while the game is
/// paused, e.g. to set the time scale back after a resume.
/// </summary>
public class Game_Invoker : MonoBehaviour
{
    private class Pending
    {
        public Invokable method;
        public float time;
    }

    private static Game_Invoker instance;
    private List<Pending> pending = new List<Pending>();

    public static void InvokeDelayed(Invokable method, float seconds)
    {
        if (instance == null)
        {
            instance = new GameObject("Game_Invoker").AddComponent<Game_Invoker>();
            DontDestroyOnLoad(instance.gameObject);
        }
        instance.pending.Add(new Pending { method = method, time = Time.unscaledTime + seconds });
    }

    void Update()
    {
        foreach (Pending p in pending.ToArray())
        {
            if (p.time > Time.unscaledTime)
                continue;
            pending.Remove(p);
            p.method();
        }
    }
}
