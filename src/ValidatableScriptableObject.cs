using UnityEngine;
using Hello.Validation;

public abstract class ValidatableScriptableObject : ScriptableObject, IValidatable
{
	[Validation] public bool hax = false;

	protected ValidationResultHandler _resultHandler;

	protected ValidatableScriptableObject() {}

	public abstract void OnValidateObject(ValidationResultHandler pResultHandler);

	public void Validate(ValidationResultHandler pResultHandler)
	{
		_resultHandler = pResultHandler;

		OnValidateObject (_resultHandler);
	}

	protected T GetAsset<T>(string pAssetName) where T : Object
	{

		#if UNITY_EDITOR

		return UnityEditor.AssetDatabase.LoadAssetAtPath(pAssetName, typeof(T)) as T;

		#else

		return null;

		#endif

	}
} // class
