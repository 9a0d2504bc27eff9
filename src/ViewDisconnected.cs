/*
 * Shows a connection-problem message and a localized OK button label. Callers pass either a
 * network status or a ConnectionState. SetState maps a network status onto the local enum and
 * returns this, so calls can be chained. Both elements are looked up during GUI validation, which
 * must run before SetState.
 */
using UnityEngine;
using tkd.net2;

public class ViewDisconnected : View
{

	public enum ConnectionState
	{
		ConnectionLost,
		ConnectingFailed,
		HandshakeFailed,
		StartFailed,
	}

	public Button buttonOK { get; private set; }

	private tk2dTextMesh textMessage;


	protected override void OnValidateGUIElement(Hello.Validation.ValidationResultHandler pResultHandler)
	{
		buttonOK = GetElement<Button>("*/ButtonOK");
		textMessage = GetElement<tk2dTextMesh>("*/AnchorUpperCenter/Text");
	}

    protected override void OnViewEnabled()
    {
    }

    protected override void OnViewDisabled()
    {
    }

    /// <summary>
    /// Network statuses other than the three mapped ones leave the text unchanged.
    /// </summary>
    public ViewDisconnected SetState(NetGameStatus state)
    {
        switch (state)
		{
			case NetGameStatus.ConnectionFailed:			return SetState(ConnectionState.ConnectingFailed);
            case NetGameStatus.HandshakeFailedSeeOtherIP:	return SetState(ConnectionState.HandshakeFailed);
            case NetGameStatus.StartFailed:					return SetState(ConnectionState.StartFailed);
        }
        return this;
    }

	public ViewDisconnected SetState(ConnectionState state)
	{
		switch (state)
		{
			case ConnectionState.ConnectionLost:
				// A lost connection shows the waiting message and gives the button the
				// waitingforconnection.quit phrase.
				textMessage.text = Globalizer.GetLocalizedPhrase("waitingforconnection");
				SetOkText("waitingforconnection.quit");
				break;

			case ConnectionState.ConnectingFailed:
			case ConnectionState.HandshakeFailed:
			case ConnectionState.StartFailed:
				textMessage.text = Globalizer.GetLocalizedPhrase("connection.failed");
				SetOkText("ok");
				break;

			default:
				// Any other value shows its enum name, unlocalized.
				textMessage.text = state.ToString();
				SetOkText("ok");
				break;
		}

		return this;
	}

	private void SetOkText(string stringId)
	{
		// The first text mesh under the button is taken as its label. If there is none, the label
		// is left as it is.
		var textObjects = buttonOK.GetComponentsInChildren<tk2dTextMesh>();
		if (textObjects == null || textObjects.Length == 0) return;

		var okText = textObjects[0];
		if (okText == null) return;

		okText.text = Globalizer.GetLocalizedPhrase(stringId);
	}

}
