/*
 * Turns the press, release and click events of a tk2dUIItem into public callbacks, and plays the
 * Down and Up sequences so the button looks pressed or released. IsDown tracks whether the button
 * is held. OnEnable subscribes to the item's events and OnDisable unsubscribes them, so the
 * handlers are attached only while the object is active. Both reset the button to the end of its
 * Up sequence.
 */
using UnityEngine;
using SelleNo;

[RequireComponent(typeof(tk2dUIItem), typeof(BoxCollider2D))]
public class Button : ValidatableGUIElement
{
	/// <summary>
	/// Click takes no argument; ClickElement and PressedElement pass the button itself, so one
	/// handler can serve several buttons.
	/// </summary>
	public System.Action Click;
	public System.Action<Button> ClickElement;
	public System.Action<Button> PressedElement;

	private CalmefenSequencePlayer animationDown;
	private CalmefenSequencePlayer animationUp;

	public bool IsDown { get; private set; }

	protected override void OnValidateComponent(Hello.Validation.ValidationResultHandler pResultHandler)
	{
		animationDown = ValidateCalmefenSequencePlayer("Down", false);
		animationUp = ValidateCalmefenSequencePlayer("Up", false);
	}

	void OnEnable()
	{
		tk2dUIItem uiItem = GetComponent<tk2dUIItem>();
		uiItem.OnClick += OnClick;
		uiItem.OnUp += OnUp;
		uiItem.OnDown += OnDown;

		IsDown = false;
		animationUp.Stop();
		animationUp.SampleEnd();
	}

	void OnDisable()
	{
		tk2dUIItem uiItem = GetComponent<tk2dUIItem>();
		uiItem.OnClick -= OnClick;
		uiItem.OnUp -= OnUp;
		uiItem.OnDown -= OnDown;

		animationDown.Stop();
		animationUp.Stop();
		animationUp.SampleEnd();
	}

	void OnClick()
	{
		if (Click != null)
			Click();
		if (ClickElement != null)
			ClickElement(this);
	}

	void OnUp()
	{
		IsDown = false;
		animationDown.Stop();
		animationUp.Stop();
		// The Down sequence is snapped to its end so the Up sequence starts from the pressed pose,
		// even if the press was released mid-animation.
		animationDown.SampleEnd();
		animationUp.SampleStart();
		animationUp.Play();
	}

	void OnDown()
	{
		IsDown = true;
		animationDown.Stop();
		animationUp.Stop();
		animationUp.SampleEnd();
		animationDown.SampleStart();
		animationDown.Play();
		// PressedElement fires on press, before any release, whereas Click only comes through the
		// item's OnClick event.
		if (PressedElement != null)
			PressedElement(this);
	}
}
