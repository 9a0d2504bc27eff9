/*
 * Plays one randomly chosen clip once at start. With no clips assigned, it stays silent.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class TkdRandomSound : MonoBehaviour
{
#region Inspector

    [SerializeField] AudioClip[] clips;

#endregion

    void Start()
    {
        if (clips == null || clips.Length == 0)
            return;

        // The integer Random.Range excludes its upper bound, so the index always lies within the
        // array.
        GetComponent<AudioSource>().PlayOneShot(clips[Random.Range(0, clips.Length)]);
    }
}
