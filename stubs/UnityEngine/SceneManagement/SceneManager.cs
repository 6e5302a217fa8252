// Stand-in for UnityEngine.SceneManagement: LoadScene builds the scene the host registered under
// that name (UnityHost.RegisterScene), after the objects of the old scene are destroyed.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public static partial class SceneManager
	{
		internal static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();


		public static void LoadScene(string sceneName)
		{
			Action build;
			if (!s_Builders.TryGetValue(sceneName, out build))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Runtime.UnloadScene();
			Runtime.Load(build);
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			var names = new List<string>(s_Builders.Keys);
			LoadScene(names[sceneBuildIndex]);
		}
	}
}
