/*
 * A coroutine that jitters a transform along x for a quarter second. Each frame adds a random
 * offset of up to 0.05 units, at full strength for the first three quarters of the duration, then
 * fading linearly to zero.
 */
using System;
using UnityEngine;
using System.Collections;

public static class TkdFx
{
    public static IEnumerator ShakeCharacter(Transform t)
    {
        float elapsed = 0.0f;
        float duration = 0.25f;
        float magnitude = 0.05f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            float percentComplete = elapsed / duration;

            // The damper is 1 until 75% complete. At 90%, 4*0.9-3 = 0.6, so the damper is 0.4.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            float x = UnityEngine.Random.value * 2.0f - 1.0f;
            x *= magnitude * damper;

            t.position = new Vector3(t.position.x + x, t.position.y, t.position.z);

            yield return null;
        }
    }

}
