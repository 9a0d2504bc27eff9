/*
 * Each time it is enabled, activates either the low-end or the high-end objects, depending on the
 * device check. On low-end devices it also stops the listed sprite animators.
 */
using UnityEngine;

public class PerformanceObjectSwitch : MonoBehaviour {

    public GameObject[] LowEndObjects;
    public GameObject[] HighEndObjects;
    public tk2dSpriteAnimator[] SpriteAnimators;

    void OnEnable()
    {

        bool isLowEnd = TkdPerformanceSettings.GetIsLowEndDevice();

        foreach (var item in LowEndObjects)
        {
            item.SetActive(isLowEnd);
        }

        foreach (var item in HighEndObjects)
        {
            item.SetActive(!isLowEnd);
        }

        // Animators are only stopped, never restarted, so on a high-end device they keep whatever
        // state they already had.
        if (isLowEnd)
        {
            foreach (var item in SpriteAnimators)
            {
                item.Stop();
            }
        }

    }
}
