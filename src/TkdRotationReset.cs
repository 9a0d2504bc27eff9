/*
 * Sets the object's world rotation to the configured Euler angles every frame, overriding other
 * rotation changes.
 */
using UnityEngine;

public class TkdRotationReset : MonoBehaviour
{
#region Inspector

    [SerializeField]
    Vector3 eulerAngles;

#endregion

    void Update()
    {
        transform.rotation = Quaternion.Euler(eulerAngles);
    }
}
