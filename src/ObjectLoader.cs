/*
 * Registers every loader in a shared static list and builds each one's GameObject on demand,
 * through the Inst or Component getters or through InstantiateAll. A loader reuses a same-named
 * child already under its parent; otherwise it instantiates the Resources prefab there and copies
 * its scale and position. Either way the object is left inactive and added to
 * CommonObjects.allObjects.
 */
using UnityEngine;
using System.Collections.Generic;


[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ObjectLoaderBase
{
	public GameObject instance;
	public static List<ObjectLoaderBase> objs = new List<ObjectLoaderBase>();

	public ObjectLoaderBase()
	{
		// Every loader stays in objs, which lets InstantiateAll reach it.
		objs.Add(this);
	}

	static public void InstantiateAll()
	{
		foreach(ObjectLoaderBase obj in objs)
		{
			if(obj.instance == null)
			{
				obj.Instantiate();
			}
		}
	}

	public virtual void Instantiate()
	{

	}
}

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ObjectLoader<T> : ObjectLoaderBase where T : Component 
{
	Transform mountParrent;
	string prefabPath;
	T component;
	public ObjectLoader(Transform _mountParrent, string _prefabPath)
	{
		mountParrent = _mountParrent;
		prefabPath = _prefabPath;
	}

	bool TryUseExistObject(GameObject prefab)
	{
		// A child named like the prefab counts as already built, so it is not instantiated twice.
		Transform objInParrent = mountParrent.Find(prefab.name);
		if(objInParrent != null)
		{
			instance = objInParrent.gameObject;
			component = instance.GetComponent<T>();
			instance.SetActive(false);

			CommonObjects.allObjects.Add(instance);

			return true;
		}

		return false;
	}

	public override void Instantiate()
	{
		GameObject prefab = (Resources.Load(prefabPath) as GameObject);
		if(TryUseExistObject(prefab))
		{
			return;
		}
		instance = GameObject.Instantiate(prefab,mountParrent,false);
		instance.name = prefab.name;
		instance.transform.localScale = prefab.transform.localScale;

        CommonFunctions.CheckActivateBinding(instance);

		instance.SetActive(false);
		CommonObjects.allObjects.Add(instance);
		RectTransform rt = instance.GetComponent<RectTransform>();
		if(rt != null)
		{
			RectTransform prefabRt = prefab.GetComponent<RectTransform>();
			
			// UI objects copy anchoredPosition and others localPosition from the prefab, since the
			// instance is created with worldPositionStays false.
			rt.anchoredPosition = prefabRt.anchoredPosition;

		}	
		else
		{
			instance.transform.localPosition = prefab.transform.localPosition;
		}
		component = instance.GetComponent<T>();
	}

	public GameObject Inst
	{
		get
		{
			if(instance == null)
			{
				Instantiate();
			}
			return instance;
		}
	}

	public T Component
	{
		get
		{
			if(instance == null)
			{
				Instantiate();
			}
			return component;
		}
	}

	public void HideInst()
	{
		if(instance != null)
			instance.SetActive(false);
	}

    public void DestroyInst()
    {
        // Deactivates through HideInst and keeps the instance reference, so Inst returns the same
        // object afterwards.
        HideInst();
    }
}
