/*
 * Copies a prefab's reverb zone, reverb filter and chorus filter onto audio sources and takes them
 * off again. The constructor records which of the three the prefab has. ApplyTo adds a
 * reflection-made copy of each to the source's GameObject, and RemoveFrom destroys any component
 * of a recorded type.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;


public class AudioEffect {
	private GameObject settingsPrefab;
	private List<Component> settings;
	private HashSet<Type> types;


	public AudioEffect(GameObject settingsPrefab)
	{
		this.settingsPrefab = settingsPrefab;
		// With a null prefab the lists stay null, so ApplyTo and RemoveFrom then throw.
		if(settingsPrefab != null){//only do something if there were effects to add
			settings = new List<Component>();
			types = new HashSet<Type>();
			AddToSettings<AudioReverbZone>();
			AddToSettings<AudioReverbFilter>();
			AddToSettings<AudioChorusFilter>();		
		}
	}

	public void AddToSettings<T>()where T:Component
	{
		T comp = settingsPrefab.GetComponent<T>(); 
		if(comp != null)
		{
			settings.Add(comp);
			types.Add(comp.GetType());
		}
	}
	public void ApplyTo(ref AudioSource source)
	{
		for (int i = 0; i < settings.Count; i++) 
		{
			// Matches on the full type name, so derived types fall to default and are skipped.
			switch (settings[i].GetType().ToString()) {
			case "UnityEngine.AudioReverbZone":
				source.gameObject.AddComponent<AudioReverbZone>(settings[i] as AudioReverbZone);
				// Requires the AudioActionOnStoppedPlaying that SetupAudio adds; re-running Init
				// lets it pick up a newly added reverb filter.
				source.GetComponent<AudioActionOnStoppedPlaying>().Init();
				break;
			case "UnityEngine.AudioReverbFilter":
				source.gameObject.AddComponent<AudioReverbFilter>(settings[i] as AudioReverbFilter);
				source.GetComponent<AudioActionOnStoppedPlaying>().Init();
				break;
			case "UnityEngine.AudioChorusFilter":
				source.gameObject.AddComponent<AudioChorusFilter>(settings[i] as AudioChorusFilter);
				source.GetComponent<AudioActionOnStoppedPlaying>().Init();
				break;
			default:
				break;
			}
		}
	}
	public void RemoveFrom(ref AudioSource source)
	{
		Component[] components = source.GetComponents(typeof(Component));
		for (int i = 0; i < components.Length; i++) {
			if(types.Contains(components[i].GetType()))
				GameObject.Destroy(components[i]);
		}
	}
}

public static class ComponentExtension
{
	public static T GetCopyOf<T>(this Component comp, T other) where T : Component
	{
		Type type = comp.GetType();
		if (type != other.GetType()) return null;
		// DeclaredOnly copies only members declared on the component's own type, not inherited
		// ones; property setters that throw are skipped silently.
		BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Default | BindingFlags.DeclaredOnly;
		
		PropertyInfo[] props = type.GetProperties(flags);
		foreach (PropertyInfo prop in props) {
			if (prop.CanWrite) {
				try {
					prop.SetValue(comp, prop.GetValue(other, null), null);
				}
				catch { }
			}
		}
		
		FieldInfo[] fields = type.GetFields(flags);
		foreach (FieldInfo field in fields) {
			field.SetValue(comp, field.GetValue(other));
		}

		return comp as T;
	}

	public static T AddComponent<T>(this GameObject go, T toAdd) where T : Component
	{
		// Adds a fresh component of T and overwrites it with the values of toAdd.
		return go.AddComponent<T>().GetCopyOf(toAdd);
	}

}
