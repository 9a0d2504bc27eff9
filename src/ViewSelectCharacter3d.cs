/*
 * Collects up to four meshes named AvatarMesh1 to AvatarMesh4 and exposes an AvatarController for
 * each one found, adding the component where it is missing.
 */
using Hello.Validation;
using UnityEngine;

public class ViewSelectCharacter3d : View
{
    public AvatarController[] avatars { get; private set; }

    protected override void OnValidateGUIElement(ValidationResultHandler pResultHandler)
    {
        avatars = new AvatarController[4];
        for (int i = 0; i < avatars.Length; i++)
        {
            var avatar = GetElement<TkdAvatarNew>("*/AvatarMesh" + (i + 1));
            if (avatar != null)
            {
                // A missing mesh leaves its slot null, so callers must check each entry.
                avatars[i] = avatar.gameObject.GetOrAddComponent<AvatarController>();
            }
        }
    }

    protected override void OnViewEnabled()
    {
    }

    protected override void OnViewDisabled()
    {
    }
}
