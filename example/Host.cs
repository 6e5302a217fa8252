using System;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Starts the game as the Unity player would: a fresh process (the engine and the scripts'
    /// static state anew, PlayerPrefs read from the data folder), the scenes registered, the first
    /// one loaded.
    /// </summary>
    public static class Host
    {
        public static void Start(string dataFolder, string firstScene = SplashScene.Name)
        {
            UnityHost.Start(Path.GetFullPath(dataFolder));
            DropDeadListeners();
            UnityHost.RegisterScene(SplashScene.Name, SplashScene.Build);
            UnityHost.RegisterScene(GameScene.Name, GameScene.Build);
            UnityEngine.SceneManagement.SceneManager.LoadScene(firstScene);
        }

        /// <summary>
        /// A new process would start with the scripts' static events empty: the listeners that
        /// objects of an earlier start left there (those that never unsubscribe) are dropped.
        /// </summary>
        static void DropDeadListeners()
        {
            foreach (Type type in typeof(GameManager).Assembly.GetTypes())
            {
                if (type.ContainsGenericParameters) continue;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var handlers = field.GetValue(null) as Delegate;
                    if (handlers == null || field.IsInitOnly) continue;
                    Delegate alive = null;
                    foreach (Delegate handler in handlers.GetInvocationList())
                    {
                        var owner = handler.Target as UnityEngine.Object;
                        if ((object)owner == null || owner != null)
                            alive = Delegate.Combine(alive, handler);
                    }
                    field.SetValue(null, alive);
                }
            }
        }
    }
}
