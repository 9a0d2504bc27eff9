/*
 * Finds the avatar mesh when validated and exposes an AvatarController on it, adding one if
 * missing; avatar stays null if no mesh is found.
 */
using Hello.Views;

public class ViewHome3d : View {
	

	public ViewHome3d() {}
	
	
	public AvatarController avatar { get; private set; }
	
	protected override void OnValidateGUIElement( Hello.Validation.ValidationResultHandler pResultHandler )
	{
		var avatarObject = GetElement<TkdAvatarNew>("*/AvatarMesh");
		if(avatarObject != null)
		{
			avatar = avatarObject.gameObject.GetOrAddComponent<AvatarController>();
		}
	}

	protected override void OnViewEnabled ()
	{
	}
	
	protected override void OnViewDisabled ()
	{
	}
}
