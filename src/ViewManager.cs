using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ViewManager : UnityEngine.MonoBehaviour {
    public T AddToActiveViews<T>() where T : View { throw new System.NotImplementedException(); }
    public T GetView<T>() where T : View { throw new System.NotImplementedException(); }
    public void RemoveAllActiveViews() { }
    public List<View> activeViews = new List<View>();
    public T RemoveFromActiveViews<T>() where T : View { throw new System.NotImplementedException(); }
}
