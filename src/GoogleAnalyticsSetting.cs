/*
 * Holds analytics settings as a validatable asset; its validation hook is empty, so validating it
 * adds no results.
 */
using UnityEngine;
using Hello.Validation;

public class GoogleAnalyticsSetting : ValidatableScriptableObject
{ 
	public string trackingCode;
	public string domain;
	public string buildVersion;
	public bool debug = false;
	public bool keepBuildVersionUpToDate = true;
	public bool rememberPlayerBetweenSessions = true;
	public float wwwTimeout = 15.0f;

    public override void OnValidateObject(ValidationResultHandler pResultHandler)
    {
    }

} // class
