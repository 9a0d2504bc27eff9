using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

/// <summary>
/// Holds every view under it in the Gui scene. Views stay hidden until added; adding runs a view's
/// in transition and removing its out transition.
/// </summary>
public class ViewManager : MonoBehaviour
{
	private Dictionary<Type, View> _views = new Dictionary<Type, View>();
	private List<View> _activeViews = new List<View>();

	/// <summary>
	/// The added views, in the order they were added.
	/// </summary>
	public ReadOnlyCollection<View> activeViews
	{
		get { return _activeViews.AsReadOnly(); }
	}

	/// <summary>
	/// Views are validated here as well, so their elements are found even when this runs before
	/// their own Awake (a hidden view is not awake until it is first shown).
	/// </summary>
	void Awake()
	{
		foreach (View view in GetComponentsInChildren<View>(true))
		{
			_views[view.GetType()] = view;
			view.Validate(null);
			view.Hide();
		}
	}

	/// <summary>
	/// The view of exactly type T, shown or not.
	/// </summary>
	public T GetView<T>() where T : View
	{
		View view;
		if (!_views.TryGetValue(typeof(T), out view))
		{
			Debug.LogError("No view " + typeof(T).Name + " in the view manager");
			return null;
		}
		return (T)view;
	}

	/// <summary>
	/// A view already added keeps its place.
	/// </summary>
	public T AddToActiveViews<T>() where T : View
	{
		T view = GetView<T>();
		if (!_activeViews.Contains(view))
		{
			_activeViews.Add(view);
		}
		view.TransitionIn();
		return view;
	}

	/// <summary>
	/// Only a view that was added transitions out.
	/// </summary>
	public T RemoveFromActiveViews<T>() where T : View
	{
		T view = GetView<T>();
		if (_activeViews.Remove(view))
		{
			view.TransitionOut();
		}
		return view;
	}

	public void RemoveAllActiveViews()
	{
		List<View> views = new List<View>(_activeViews);
		_activeViews.Clear();
		foreach (View view in views)
		{
			view.TransitionOut();
		}
	}
}
