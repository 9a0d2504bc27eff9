/*
 * Deactivates its game object once the duration has passed since it was last enabled. Re-enabling
 * restarts the timer.
 */
using UnityEngine;

public class TkdDisable : MonoBehaviour
{
#region Inspector

    [SerializeField] float duration = 0.25f;

#endregion
    [HideInInspector] float disableTime;

    void OnEnable()
    {
        disableTime = Time.time + duration;
    }

    void Update()
    {
        if (disableTime < Time.time)
            gameObject.SetActive(false);
    }
}
