// Stand-in for the NGUI user-interface plug-in: widgets hold their values, nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public Vector2 localSize => new Vector2(width, height);
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UITexture : UIWidget { }

public class UIPanel : MonoBehaviour { }

public class UIInput : MonoBehaviour
{
	public string value = "";
}

/// <summary>Places a widget over a target on screen; here it only holds its settings.</summary>
public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
	public Camera gameCamera;
	public Camera uiCamera;
	public bool disableIfInvisible;
}

public static class NGUITools
{
	public static T AddMissingComponent<T>(GameObject go) where T : Component => go.GetComponent<T>() ?? go.AddComponent<T>();

	/// <summary>An instance of the prefab under the parent, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject child = Engine.Clone(prefab, parent.transform);
		child.layer = parent.layer;
		return child;
	}

	public static void SetActive(GameObject go, bool state) => go.SetActive(state);
}

/// <summary>Texts from the Localization resource: a "KEY,English" header, then "key,text" lines.</summary>
public static class Localization
{
	static Dictionary<string, string> texts;

	public static string Get(string key)
	{
		texts ??= ((TextAsset)Resources.Load("Localization", typeof(TextAsset))).text.Split('\n').Skip(1)
			.Where(l => l.Contains(',')).ToDictionary(l => l.Substring(0, l.IndexOf(',')), l => l.Substring(l.IndexOf(',') + 1).TrimEnd('\r'));
		return texts.TryGetValue(key, out string text) ? text : key;
	}
}
