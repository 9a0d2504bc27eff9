using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Hello.Validation;

public abstract class ValidatableMonoBehaviour : UnityEngine.MonoBehaviour, Hello.Validation.IValidatable {
    protected T GetElement<T>(string path) where T : Component { throw new System.NotImplementedException(); }
    protected virtual void OnValidateComponent(ValidationResultHandler pResultHandler) { }
    public void Validate(ValidationResultHandler pResultHandler) { }
}
