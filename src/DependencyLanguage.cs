/*
 * Builds the session's LanguageSettings from the given override during Load. It reports loaded
 * only when those settings say they are loaded and Globalizer is ready. Update does nothing, so
 * readiness rests on work done elsewhere.
 */
using UnityEngine;
using Hello.Dependency;

public class DependencyLanguage : IDependency
{
	private ApplicationSession _session;
	private string languageOverride;
	
	public DependencyLanguage(ApplicationSession pSession, string pLanguageOverride)
	{
		_session = pSession;
		languageOverride = pLanguageOverride;
	}
	public void Load() {
		_session.languageSettings = new LanguageSettings(languageOverride);
	}
	public void Update() {}
	public bool isLoaded {get{return _session.languageSettings != null && _session.languageSettings.isLoaded && Globalizer.isReady;}}
	
}
