/*
 * Each frame, including in the editor, moves the "Container" transform so that its rendered
 * children sit around it. It averages the offset from the container to each child's renderer
 * bounds centre. Only the axes switched on by Horisontal, Vertical and Depth are applied, and
 * offset is added on top. The container is set only during validation, so Update depends on
 * validation having run first.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CenterChildren : ValidatableMonoBehaviour {

    Transform container;

    Vector3 center;

    public Vector3 offset;

    public bool Horisontal = true;

    public bool Vertical;

    public bool Depth;

    protected override void OnValidateComponent(Hello.Validation.ValidationResultHandler pResultHandler)
    {
        container = GetElement<Transform>("Container");
    }

    public void CalculateCenter()
    {
        bool first = true;

        // Only direct children that have a Renderer are counted; other children do not affect the
        // average.
        float numBounds = 0;
        center = Vector3.zero;

        for (int i = 0; i < container.childCount; i++)
        {
            Transform child = container.GetChild(i);
            var r = child.GetComponent<Renderer>();
            if (r != null)
            {
                numBounds++;
                if (first)
                {
                    first = false;
                    center = container.position - r.bounds.center;
                }
                else
                {
                    center += container.position - r.bounds.center;
                }
            }
        }

        if (numBounds > 0)
        {
            // Example: two bounds centres at container + (2,0,0) and container + (4,0,0) sum to
            // (-6,0,0), giving an average of (-3,0,0).
            center /= numBounds;
        }

        // With no renderers, center stays zero and the container goes to offset alone. Axes that
        // are switched off get 0 rather than keeping their old value.
        container.transform.localPosition = offset + new Vector3(Horisontal ? center.x : 0f, Vertical ? center.y : 0f, Depth ? center.z : 0f);
    }
    
    void Update ()
    {
        CalculateCenter();
    }
}
