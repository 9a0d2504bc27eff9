/*
 * Collects resource paths from ResourceDependency components, loads them from Resources into a
 * cache keyed by path, and serves lookups from that cache. OnValidateComponent rebuilds
 * resourcesToLoad from all child dependencies, inactive ones included, and Load fills
 * LoadedResources from it. GetResource and isLoaded read the cache without creating it, so Load
 * must run before them. Get calls Load itself when the cache does not exist yet.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Hello;

public class GenericLoader : ValidatableMonoBehaviour
{
    public string[] resourcesToLoad;	

    protected Dictionary<string, GameAttribute> LoadedResources;	
	
	protected override void OnValidateComponent(Hello.Validation.ValidationResultHandler pResultHandler) 
	{		
		// The set keeps each path once even when several dependencies list it, so two components
		// naming the same path give one entry.
		HashSet<string> resourcesToLoad = new HashSet<string>();		
		foreach (ResourceDependency resourceDependency in gameObject.GetComponentsInChildren<ResourceDependency>(true))
		{
			if (resourceDependency != null)
			{
                if (resourceDependency.paths != null)
                {
				    foreach (string resource in resourceDependency.paths)
				    {
				    	if (!resourcesToLoad.Contains(resource))
				    	{
				    		resourcesToLoad.Add(resource);
				    	}
                    }
                } 
			}
		}
		
		// The serialized array is replaced wholesale, so ids added through Append are dropped on
		// the next validation.
		this.resourcesToLoad = new string[resourcesToLoad.Count];
		resourcesToLoad.CopyTo(this.resourcesToLoad);		
	}	
	
    public void Append(string id)
    {
        // The new id is loaded on the next Load call.
        resourcesToLoad = resourcesToLoad.Append(id);
    }

    public void Load()
    {
        if (LoadedResources == null)
        {
            LoadedResources = new Dictionary<string, GameAttribute>();
        }

        if (resourcesToLoad == null)
        {
            return;
        }

        foreach (string res in resourcesToLoad)
        {
            // Cached paths are skipped, so repeated Load calls only load paths not yet cached.
            if (!LoadedResources.ContainsKey(res))
            {				
                // A missing asset comes back null and is logged and left out of the cache, so
                // isLoaded stays false. An asset of another type makes the cast throw.
                GameAttribute loadedResource = (GameAttribute)Resources.Load(res);
                if (loadedResource == null)
                {
                    Debug.LogError("Could not load T " + res);
                    continue;
                }
                LoadedResources.Add(res, loadedResource);
            }
        }         
    }
    
    public bool isLoaded
    {
        get
        {
            // True only when every listed path has a non-null cached entry. An empty list gives
            // true.
            foreach (string res in resourcesToLoad)
            {
                if (LoadedResources.ContainsKey(res))
                {
                    if (LoadedResources[res] == null)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            } 
            return true;
        }
    }

    public GameAttribute GetResource(string resourceId)
    {
        if (!LoadedResources.ContainsKey(resourceId))
        {
            Debug.LogWarning("Resource not loaded [" + resourceId + "], forgot to add it to a ResourceDependency?");
            return null;
        }

        return LoadedResources[resourceId];
    }

    public T2 Get<T2>(string resourceId) where T2 : GameAttribute
    {
        if (LoadedResources == null)
        {
            Load();
        }

        if (!LoadedResources.ContainsKey(resourceId))
        {
            return null;
        }

        GameAttribute res = LoadedResources[resourceId];
        if (res == null)
            return null;

        // An entry of a different GameAttribute subclass yields null instead of throwing.
        if (!(res is T2))
        {
            return null;
        }

        return res as T2;        
    }

    public void Dump()
    {
        string str = string.Empty;
        foreach (KeyValuePair<string, GameAttribute> pair in LoadedResources)
        {
            str += pair.Key + " = " + pair.Value + "\n";
        }

        Debug.Log(str);
    }
}
