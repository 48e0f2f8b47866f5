using UnityEngine;

/// <summary>
/// A menu with a single instance, made from a prefab under a parent (the view's UI camera object).
/// Create registers the menu with its owner when the owner is an IMenuComponentContainer, and
/// leaves a rebuild entry under the type name in CreateInstanceTable, so a released menu can be
/// made again by name. Instance is null once the menu is destroyed.
/// </summary>
public abstract class MenuComponent<T> : MenuComponentBase where T : MenuComponent<T>
{
	private static T m_Instance;

	public static T Instance
	{
		get { return m_Instance; }
	}

	public static bool HasInstance
	{
		get { return m_Instance != null; }
	}

	/// <summary>
	/// Makes the menu from the prefab at prefabPath unless it already exists and hands its anchors the
	/// camera. A new menu starts hidden. Callers that pass visible as true show the menu themselves
	/// right after (Visable(true)), so it is shown once: such a menu is left as it is, and any other
	/// is hidden. Returns null when the prefab is missing.
	/// </summary>
	public static T Create(MonoBehaviour owner, GameObject parent, Camera camera, string prefabPath, bool visible = false)
	{
		bool created = m_Instance == null;
		if (created)
		{
			GameObject prefab = Resources.Load(prefabPath) as GameObject;
			if (prefab == null)
			{
				Debug.LogWarning("Menu prefab not found: " + prefabPath);
				return null;
			}
			GameObject go = (GameObject)Instantiate(prefab);
			if (parent != null)
			{
				go.transform.parent = parent.transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localScale = Vector3.one;
			}
			foreach (UIAnchor anchor in go.GetComponentsInChildren<UIAnchor>(true))
			{
				anchor.uiCamera = camera;
			}
			m_Instance = go.GetComponent<T>();
			if (m_Instance == null)
			{
				return null;
			}
		}

		IMenuComponentContainer container = owner as IMenuComponentContainer;
		if (container != null)
		{
			container.SetMenuComponent<T>(m_Instance);
		}
		CreateInstanceTable[typeof(T).ToString()] = delegate() { Create(owner, parent, camera, prefabPath, false); };

		if (created || !visible)
		{
			m_Instance.Visable(false);
		}
		return m_Instance;
	}

	/// <summary>Rebuilds the menu's widgets when it exists and is shown.</summary>
	public static void Refresh()
	{
		if (m_Instance != null && m_Instance.enabled)
		{
			m_Instance.RebuildWidget();
		}
	}

	/// <summary>Destroys the menu; a later Create (or CreateInstanceByName) makes it again.</summary>
	public static void ReleaseObject()
	{
		if (m_Instance != null)
		{
			Destroy(m_Instance.gameObject);
			m_Instance = null;
		}
	}
}
