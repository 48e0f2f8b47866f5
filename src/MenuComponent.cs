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
	/// Makes the menu from the prefab at prefabPath unless it already exists, hands its anchors the
	/// camera and shows or hides it. Returns null when the prefab is missing.
	/// </summary>
	public static T Create(MonoBehaviour owner, GameObject parent, Camera camera, string prefabPath, bool visible = false)
	{
		if (m_Instance == null)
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

		m_Instance.Visable(visible);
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
