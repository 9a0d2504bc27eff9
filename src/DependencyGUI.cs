/*
 * Loads the "Gui" scene as a dependency and stores the ViewManager it yields on the session.
 * isLoaded turns true once SetResult has stored that manager.
 */
using UnityEngine;
using Hello.Dependency;

public class DependencyGUI : SceneResourceDependency<ViewManager>
{
	private ApplicationSession _session;
	
	public DependencyGUI(ApplicationSession pSession)
	{
		_session = pSession;
	}
	public override void Load() {
		BeginSceneLoad("Gui", false);
	}
	protected override void SetResult(ViewManager pResult) {
		_session.viewManager = pResult;
	}
	public override bool isLoaded {get{return _session.viewManager != null;}}
}
