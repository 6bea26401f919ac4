/*
 * Pools PlayObject instances by key name so gameplay can reuse them instead of instantiating new
 * ones. Awake maps each bound prefab's key name to its alias. Initialize is called repeatedly to
 * prebuild each prefab's buffer a few objects per call, and CompleteInitialization then returns
 * that buffer to the pool. CreatePlayObjectByName takes an idle object or instantiates one,
 * falling back to an alternative prefab. DeactivatePlayObject puts objects back, either
 * immediately or after a delay checked in Update. objsInGame tracks everything handed out so
 * KillEveryBody can return it all.
 */
using System.Collections.Generic;
using System;

using UnityEngine;

/// <summary>
/// Because of this attribute, Awake and Update also run in the editor.
/// </summary>
[ExecuteInEditMode]
public class PlayObjectStorage : MonoBehaviour 
{
	private static PlayObjectStorage instance = null;
	/// <summary>
	/// Idle objects per key name; a key's list is created the first time an object with that key is
	/// returned.
	/// </summary>
	private Dictionary <string, List<PlayObject>> m_storage   = new Dictionary<string, List<PlayObject>> ();
	private List<PlayObject> deactivateList 				  = new List<PlayObject> ();
	
	private List<PlayObject> initList 						  = new List<PlayObject> ();
	private List<PlayObject> objsInGame 				      = new List<PlayObject> ();

	[SerializeField]
	private string[] m_bindArray = null;
	
    public string[] BindArray
    {
        get
        {
            return m_bindArray;
        }
        set
        {
            m_bindArray = value;
        }
    }
    	
	private List<string> m_needToLoad  = null;
	
	public static PlayObjectStorage GetInstance()
	{
		if (instance == null)
		{
			instance = GameObject.FindObjectOfType (typeof(PlayObjectStorage)) as PlayObjectStorage;
		}
		return instance;
	}	
	
	private Transform selfTransform = null;
	
	Dictionary<string, string> prefabsAliases = new Dictionary<string, string>();

    private void Awake()
    {
        instance = this;

        initObjectCounter = 0;
        selfTransform = transform;

        foreach (var prefabAlias in m_bindArray)
        {
            var prefabName = ((PrefabsManager.Instance[prefabAlias]) as GameObject).GetComponent<PlayObject>().GetKeyName();
            // If two aliases resolve to the same key name, the first one in m_bindArray is used.
            if (!prefabsAliases.ContainsKey(prefabName))
                prefabsAliases.Add(prefabName, prefabAlias);
        }
    }

    private GameObject GetPrefabByKeyName(string keyName)
    {
        // Throws KeyNotFoundException for a key name that no bound prefab produced.
        return (GameObject)PrefabsManager.Instance[prefabsAliases[keyName]];
    }
	
	private bool initialization = false;

    private int initObjectCounter = 0;
    private int initObjectPerUpdateCount = 1;
    /// <summary>
    /// Processes initObjectPerUpdateCount bind entries per call and returns true once every entry
    /// is done, so callers repeat until it returns true. Each entry creates GetBufferSize copies
    /// parked out of view at y -100, with z stepping down 5 per entry and per copy: the first
    /// entry's copies land at z -110, -115 and so on.
    /// </summary>
    public bool Initialize()
    {
        initialization = true;
        var pos = new Vector3(0, -100, -100);

        var arrayCount = m_bindArray.Length;
        var initFinish = initObjectCounter + initObjectPerUpdateCount;

        while (initObjectCounter < arrayCount && initObjectCounter < initFinish)
        {
            var name = m_bindArray[initObjectCounter];
            pos.z -= 5;

            var prefab  = (GameObject)PrefabsManager.Instance[name];
            var po      = prefab.transform.GetComponent<PlayObject>();
            
            for (int j = 0; j < po.GetBufferSize(); j++) 
            {
                pos.z -= 5;
                var obj = Instantiate(po, pos, Quaternion.identity) as PlayObject;

                var objT = obj.transform;
                objT.position = pos;

                obj.InitializeWithComponents(true);

                objT.parent = selfTransform;

                // Recorded so that CompleteInitialization can move it into the pool.
                initList.Add(obj);
            }

            initObjectCounter++;
        }

        return initObjectCounter >= m_bindArray.Length;
    }

    private static int ComparePlayObjects(object a, object b)
    {
        // Returns a random order value, used only to shuffle the runner list.
        return UnityEngine.Random.Range(-80, 80);
    }

	public void CompleteInitialization()
	{
		initialization = false;
		
		foreach (var obj in initList)
		{
			DeactivatePlayObject(obj);
		}
		
		List<PlayObject> objs = null;
		m_storage.TryGetValue("_obstacles/Runner", out objs);
		if (objs != null) {
			// Shuffles the runner pool so runners come out in a varied order.
			objs.Sort(ComparePlayObjects);
		}
		
		Germes.StartGermes();
		
		Germes.ForceDisable();
		Germes.ForceEnable();
	}

    public void ClearAllObjects()
    {
        foreach (var obj in initList)
        {
            GameObject.Destroy(obj.gameObject);
        }
    }
	
	/// <summary>
	/// True only when the pool holds at least one idle object for the key, not when one is in play.
	/// </summary>
	public bool ObjectIsActive(string keyName)
	{		
		List<PlayObject> objList = null;
		m_storage.TryGetValue(keyName, out objList);
				
		return objList != null && objList.Count > 0;
	}
	
	public PlayObject CreatePlayObjectByName(string keyName, Vector3 position, Quaternion rotation, Transform parent = null, bool forceCreate = false)
	{
		PlayObject obj  = null;
		List<PlayObject> objList = null;
		m_storage.TryGetValue(keyName, out objList);
		bool isInstantiated = false;
		Transform objT = null;
		// With an empty pool, a new object is instantiated only if the prefab allows creation with
		// an empty buffer and ChanceToCreate or forceCreate holds; otherwise the alternative
		// prefab is tried, or null is returned.
		if (objList == null || objList.Count == 0)
		{
			GameObject go = GetPrefabByKeyName(keyName);
			PlayObject po = go.GetComponent<PlayObject>();
			if (po.CreateIfBufferIsEmpty) {
				if (po.ChanceToCreate || forceCreate) 
				{				
					isInstantiated = true;
					obj = ((GameObject)Instantiate (go, position, rotation)).GetComponent<PlayObject>();
					objT = obj.transform;
				}
				else if (po.AlternativeObjectCreate && po.AlternativeObjectName != keyName)
				{
					// The name check stops an object that names itself as its alternative from
					// recursing; forceCreate is not passed on.
					return CreatePlayObjectByName(po.AlternativeObjectName, position, rotation, parent);
				}
				else 
				{
					return null;
				}
			}
			else if (po.AlternativeObjectCreate && po.AlternativeObjectName != keyName)
			{
				return CreatePlayObjectByName(po.AlternativeObjectName, position, rotation, parent);
			}
			else 
			{
				return null;
			}
		}
		else
		{
            var objToCreate = GetPrefabByKeyName(keyName).GetComponent<PlayObject>();
            if (objToCreate.ChanceToCreate || forceCreate)
            {
                // A pooled object is taken from the front of the list and moved into place.
                obj = objList[0];
                objList.RemoveAt(0);
                objT = obj.transform;
				objT.position = position;
				objT.rotation = rotation;
			}
			else if (objToCreate.AlternativeObjectCreate && objToCreate.AlternativeObjectName != keyName)
			{
				return CreatePlayObjectByName(objToCreate.AlternativeObjectName, position, rotation, parent);
			}
			else 
			{
				return null;
			}
		}
						
		// During initialization, objects are kept under the storage and added to initList instead
		// of being played.
		if (initialization)
		{	
			obj.InitializeWithComponents(true);
			objT.parent = base.transform;
			initList.Add(obj);
		}
		else
		{	
			// isInstantiated tells the object whether it is new or was reused from the pool.
			obj.InitializeWithComponents(isInstantiated);
			objT.parent = parent;
			obj.Play();
		}	
		
		objsInGame.Add (obj);
		return obj;
	}
	
	/// <summary>
	/// Returns an object to its key's pool under the storage transform; exceptions are logged, not
	/// thrown.
	/// </summary>
	public void DeactivatePlayObject(PlayObject obj)
	{
		try {		
			List<PlayObject> objList = null;
			m_storage.TryGetValue(obj.GetKeyName(), out objList);
			if (objList == null) {
				objList = new List<PlayObject>();
				m_storage.Add(obj.GetKeyName(), objList);
			}
			
			obj.transform.parent = selfTransform;
			obj.DeactivateWithComponents();
			objList.Add(obj);
			objsInGame.Remove(obj);
		}catch (Exception exc) {
			Debug.LogError(exc.ToString());
		}
	}
	
	public void  DeactivatePlayObject(PlayObject obj, float time)
	{
		if (time <= 0) 
		{
			DeactivatePlayObject (obj);
			return;
		}
						
		// Update returns the object to the pool once GetDeactivateTime() is earlier than
		// Time.time.
		obj.SetDeactivateTime(time);
		deactivateList.Add(obj);
	}
		
	public void KillEveryBody(bool fast = false)
	{
		// Runs backwards because DeactivatePlayObject removes each entry from objsInGame.
		for (int i = objsInGame.Count - 1; i >= 0; i--) {
			DeactivatePlayObject (objsInGame[i]);
		}
		// Those waiting for a delayed return are back in the pool now.
		deactivateList.Clear();
		
		// fast skips destroying the LevelBorder objects and the generation 0 garbage collection.
		if (fast)
			return;
		
		LevelBorder[] broders = (LevelBorder[]) FindObjectsOfType (typeof(LevelBorder));
		if (broders != null && broders.Length > 0)
		{
			for (int i = broders.Length - 1; i >= 0; i--) {
				GameObject.Destroy(broders[i].gameObject);
			}
		}
		GC.Collect(0);
	}

    private void Update()
    {
        int c = deactivateList.Count - 1;
        if (c >= 0)
        {
            float time = Time.time;
            // Runs backwards so that RemoveAt does not shift entries not yet visited.
            for (int i = c; i >= 0; i--)
            {
                PlayObject po = deactivateList[i];
                if (po.GetDeactivateTime() < time)
                {
                    DeactivatePlayObject(po);
                    deactivateList.RemoveAt(i);
                }
            }
        }
    }
}
