/*
 * Keeps a button's touch state apart from its visual pressed state, and plays the Down or Up
 * sequence from its start on each visual change. ChangeTouchState sets both states, while
 * SetVisuallyDown changes only the look. A request that repeats the current visual state is
 * ignored.
 */
using Hello;
using Hello.Validation;
using SelleNo;
using UnityEngine;

[RequireComponent(typeof (BoxCollider2D))]
public class HoverButton : ValidatableGUIElement
{
    public bool IsVisuallyDown { get; private set; }
    public bool IsTouchDown { get; private set; }

    public int lastTouchFrame = 0;

    CalmefenSequencePlayer animationDown;
	CalmefenSequencePlayer animationUp;

	protected override void OnValidateComponent(ValidationResultHandler pResultHandler)
	{
		animationDown = ValidateCalmefenSequencePlayer("Down", false);
		animationUp = ValidateCalmefenSequencePlayer("Up", false);
	}

	void OnEnable()
	{
		IsVisuallyDown = false;
		IsTouchDown = false;
		// Enabling resets to the released look by jumping the Up animation to its end instead of
		// playing it.
		animationUp.Stop();
		animationUp.SampleEnd();
		animationDown.Stop();
	}

	public void ChangeTouchState(bool down)
	{
		IsTouchDown = down;
		SetVisuallyDown(down);
	}

	public void SetVisuallyDown(bool down)
	{
		if (down)
			OnDown();
		else
			OnUp();
	}

	void OnUp()
	{
		if (!IsVisuallyDown) return;
		IsVisuallyDown = false;
		animationDown.Stop();
		animationUp.Stop();
		animationUp.SampleStart();
		animationUp.Play();
	}

	void OnDown()
	{
		if (IsVisuallyDown) return;
		IsVisuallyDown = true;
		animationUp.Stop();
		animationDown.Stop();
		animationDown.SampleStart();
		animationDown.Play();
	}
}
