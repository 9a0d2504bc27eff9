/*
 * Base class for UI screens that tracks a State and shows or hides itself by toggling its camera.
 * Input is allowed only while both the manual flag and the view-manager flag are on, by toggling a
 * tk2dUICamera. Show and Hide jump straight to the end state by sampling the in and out sequences.
 * TransitionIn and TransitionOut play them and set the final state in completion callbacks. The
 * sequence players are assigned during validation.
 */
using UnityEngine;
using System;

public abstract class View : ValidatableGUIElement
{
	public enum State
	{
		TRANSITIONING_IN,
		TRANSITIONING_OUT,
		SHOWING,
		HIDING
	}

	[HideInInspector]
	public State state;
	private tk2dUICamera _cameraInstance;
	/// <summary>
	/// Looked up once and cached; the lookup repeats only while the cached value compares equal to
	/// null.
	/// </summary>
	private tk2dUICamera uiCamera
	{
		get
		{
			if (_cameraInstance == null)
			{
				_cameraInstance = GetComponent<tk2dUICamera>();
			}
			return _cameraInstance;
		}
	}

	public string viewName
	{
		get
		{
			return GetType().Name;
		}
	}

	private RenvaTra.ChainReaction.ChainReaction _chainReaction = new RenvaTra.ChainReaction.ChainReaction();
	protected bool inited;
	#region Animations

	[HideInInspector][SerializeField]
	public SelleNo.CalmefenSequencePlayer inSequencePlayer { get; private set; }

	[HideInInspector][SerializeField]
	public SelleNo.CalmefenSequencePlayer outSequencePlayer { get; private set; }

	[HideInInspector][SerializeField]
	public SelleNo.CalmefenSequencePlayer beginSequencePlayer { get; private set; }
	#endregion

	private bool _inputEnabledByViewManager = false;
	private bool _manualInputEnabled = true;
	#region Visibility

	/// <summary>
	/// Visibility is the camera's enabled flag; the setter fires OnViewEnabled or OnViewDisabled
	/// only when the value changes.
	/// </summary>
	protected bool visible
	{
		get
		{
			return camera.enabled;
		}
		set
		{
			bool lPreviousVisibility = camera.enabled;
			camera.enabled = value;
			if (value != lPreviousVisibility)
			{
				if (value)
				{
					OnViewEnabled();
				}
				else
				{
					OnViewDisabled();
				}
			}
		}
	}

	/// <summary>
	/// Without a tk2dUICamera this reads false and writes are ignored.
	/// </summary>
	private bool actualInputEnabled
	{
		get
		{
			return uiCamera != null && uiCamera.enabled;
		}
		set
		{
			if (uiCamera != null)
			{
				uiCamera.enabled = value;
			}
		}
	}

	public bool inputEnabled
	{
		get
		{
			return actualInputEnabled;
		}
		// Reading back can differ from the value set: setting true while the view manager has
		// input off still reads false.
		set
		{
			_manualInputEnabled = value;
			actualInputEnabled = _manualInputEnabled && _inputEnabledByViewManager;
		}
	}

	public bool inputEnabledByViewManager
	{
		set
		{
			_inputEnabledByViewManager = value;
			actualInputEnabled = _manualInputEnabled && _inputEnabledByViewManager;
		}
	}
	#endregion

	#region Callbacks

	protected override void OnValidateComponent(Hello.Validation.ValidationResultHandler pResultHandler)
	{
		inSequencePlayer = ValidateCalmefenSequencePlayer("In", false);
		outSequencePlayer = ValidateCalmefenSequencePlayer("Out", false);
		beginSequencePlayer = ValidateCalmefenSequencePlayer("Begin", true);
		OnValidateGUIElement(pResultHandler);
	}

	protected abstract void OnValidateGUIElement(Hello.Validation.ValidationResultHandler pResultHandler);

	protected abstract void OnViewEnabled();

	protected abstract void OnViewDisabled();

	#endregion

	#region Initialization

	protected void Init()
	{
		inited = true;
	}

	#endregion

	#region Transitioning

	protected ViewTransitionChainEvent CreateInTransition(Animation[] pComponents)
	{
		return null;
	}

	protected ViewTransitionChainEvent CreateOutTransition(Animation[] pComponents)
	{
		return null;
	}

	public void Hide()
	{
		if (!inited)
		{
			Init();
		}
		state = State.HIDING;
		// Puts the in sequence at its start and the out sequence at its end so the view looks
		// fully hidden before being turned off.
		inSequencePlayer.SampleStart();
		outSequencePlayer.SampleEnd();
		visible = false;
		inputEnabledByViewManager = false;
		gameObject.SetActive(false) ;
	}

	public virtual void TransitionOut(Action pOnComplete = null)
	{
		if (!inited)
		{
			Init();
		}
		inputEnabledByViewManager = false;
		visible = true;
		state = State.TRANSITIONING_OUT;
		inSequencePlayer.Stop();
		outSequencePlayer.Play(delegate
		{
			// The caller's callback runs before the object is deactivated.
			visible = false;
			state = State.HIDING;
			if (pOnComplete != null)
			{
				pOnComplete();
			}
			gameObject.SetActive(false);
		});
	}

	public void Show()
	{
		if (!inited)
		{
			Init();
		}
		Debug.Log("SHOW " + this);
		gameObject.SetActive(true);
		state = State.SHOWING;
		outSequencePlayer.SampleStart();
		inSequencePlayer.SampleEnd();
		visible = true;
		inputEnabledByViewManager = true;
	}

	public virtual void TransitionIn(Action pOnComplete = null)
	{
		if (state == State.SHOWING)
		{
			// A view already showing returns at once, and pOnComplete is not called.
			return;
		}
		if (!inited)
		{
			Init();
		}
		gameObject.SetActive(true);
		state = State.TRANSITIONING_IN;
		inputEnabledByViewManager = true;
		visible = true;
		outSequencePlayer.Stop();
		inSequencePlayer.SampleStart();
		// Only the begin player is checked for null; the in and out players are used without a
		// check.
		if(beginSequencePlayer!=null)
		{
			beginSequencePlayer.Stop();
			beginSequencePlayer.SampleStart();
		}
		inSequencePlayer.Play(delegate
		{
			state = State.SHOWING;
			if (pOnComplete != null)
			{
				pOnComplete();
			}

			if(beginSequencePlayer!=null)
			{
				// After the in transition finishes, the begin sequence restarts from its start.
				beginSequencePlayer.Stop();
				beginSequencePlayer.SampleStart();
				beginSequencePlayer.Play();
			}
		});
	}

	#endregion

	#region Update

	protected virtual void Update()
	{
		_chainReaction.Update();
		// The chain reaction ticks in every state; UpdateView runs in every state except HIDING,
		// transitions included.
		if (state != State.HIDING)
		{
			UpdateView();
		}
	}

	protected virtual void UpdateView()
	{
	}

	#endregion
}
