/*
 * Loads the scene for one arena as a dependency while keeping at most one arena root on the shared
 * session. Any previously loaded root is destroyed before the scene load begins, and again when
 * the new root arrives. The new root's cameras are disabled before it is stored.
 */
using UnityEngine;
using Hello.Dependency;

public class DependencyArena : SceneResourceDependency<ArenaRoot>
{
	Arena arena;
	ApplicationSession _session;
		
	public DependencyArena(ApplicationSession pSession, byte arena)
	{
		// The byte is cast straight to the enum, so a value with no matching case gets the default
		// scene name, Mexico.
		this.arena = (Arena) arena;
			_session = pSession;
	}
	
	public DependencyArena(ApplicationSession pSession, Arena arena)
	{
		this.arena = arena;
			_session = pSession;
	}

	public override void Load() {
		if(_session.loadedArena != null) {
			// Make sure that the old arena is destroyed
			Object.Destroy(_session.loadedArena.gameObject);
		}
		BeginSceneLoad (GetSceneName(), true);
	}
	
	string GetSceneName()
	{
		switch (arena)
		{
			case Arena.Iran:
				return "Iran";
			case Arena.Iran_Night:
				return "Iran_Night";
		
			case Arena.Korea:
				return "Korea";
			case Arena.Korea_Night:
				return "Korea_Night";
		
			case Arena.Mexico:
				return "Mexico";
			case Arena.Mexico_Night:
				return "Mexico_Night";

			case Arena.Dojang:
				return "Dojang";		
				
			default:
				return "Mexico";
		}
	}

	protected override void SetResult( ArenaRoot pResult ) {
		if(_session.loadedArena != null) {
			// Make sure that the old arena is destroyed
			Object.Destroy(_session.loadedArena.gameObject);
		}
		pResult.DisableCameras();
		_session.loadedArena = pResult;
	}
	
	public override bool isLoaded
	{
		get
		{
			// Reading this property has a side effect: a loaded arena of a different kind is
			// destroyed.
			bool matches = _session.loadedArena != null && _session.loadedArena.arena == arena;
			if (!matches && _session.loadedArena != null)
			{
				GameObject.Destroy(_session.loadedArena.gameObject);
			}
			return matches;
		}
	}
}
