/*
 * Switches an avatar between pre-built body and helmet mesh pairs and prepares the active pair for
 * leg highlighting, shaders, tinting and effects. LoadAvatar hides the previous pair and collects
 * the new pair's materials. It then rebuilds the bone list, writes a second UV channel that marks
 * left and right leg vertices, and spawns follow effects. Update applies a rim or no-rim shader
 * once per load, depending on device class. On other devices it then pushes the tint every frame.
 * HighlightLeg writes a leg number and the current time into every collected material.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TkdAvatarNew : MonoBehaviour
{
    [SerializeField]
    public Transform headFxBone;
    [SerializeField]
    public Transform bodyFxBone;

    [SerializeField]
    TkdAvatarMesh[] _meshes;

    Transform _rootBone;
    Transform[] _bones;
    bool _isLoaded;

    public Transform[] bones { get { return _bones; } }
    public Transform rootBone { get { return _rootBone; } }

    public SkinnedMeshRenderer bodySmr { get; private set; }
    public SkinnedMeshRenderer helmSmr { get; private set; }

    public TkdFollow staminaLowFx { get; private set; }
    public TkdFollow leftLegTrail { get; private set; }
    public TkdFollow rightLegTrail { get; private set; }

    TkdTintSettings tint;


    void Awake()
    {
        
    }

    void OnDestroy()
    {
        Unload();
    }

    /// <summary>
    /// Destroys only the spawned effect objects; mesh pairs are shown and hidden separately by
    /// LoadAvatar and UnloadAvatar.
    /// </summary>
    void Unload()
    {
        if (staminaLowFx)
        {
            Destroy(staminaLowFx.gameObject);
        }
        if (leftLegTrail)
        {
            Destroy(leftLegTrail.gameObject);
        }
        if (rightLegTrail)
        {
            Destroy(rightLegTrail.gameObject);
        }
    }

    /// <summary>
    /// -1 means no mesh pair is active.
    /// </summary>
    int _currentIndex = -1;
	
    public void UnloadAvatar(int index)
    {
        // Hides whichever pair is active and clears the loaded flag, so the next LoadAvatar call
        // reactivates even the same index.
        if (_currentIndex != -1)
        {
            _meshes[_currentIndex].body.SetActive(false);
            _meshes[_currentIndex].helmet.SetActive(false);
        }
        _currentIndex = -1;
        _isLoaded = false;
    }

    public List<Material> materials = new List<Material>();

    public void HighlightLeg(int leg)
    {
        foreach (var material in materials)
        {
            // Sets the same two values on each material collected from the current helmet and body
            // at load time.
            material.SetFloat("_PivotTime", Time.time);
            material.SetFloat("_Pivot", leg);
        }
    }

    public void LoadAvatar(int index)
    {
        if (_isLoaded)
        {
            // The same index is already loaded, so effects are not spawned a second time.
            if (_currentIndex == index)
            {
                return;
            }
			
            if (_currentIndex >= 0)
            {
                _meshes[_currentIndex].body.SetActive(false);
                _meshes[_currentIndex].helmet.SetActive(false);
            }
        }
        // Runs on every real load; it only destroys effects that exist, so a first load is
        // unaffected.
        Unload();

        materials = new List<Material>();
        _currentIndex = index;
        // Reset so Update applies the shader to the new pair's materials.
        hasSetShader = false;

        GameObject body = _meshes[index].body;
        GameObject helm = _meshes[index].helmet;
        body.SetActive(true);
        helm.SetActive(true);

        helmSmr = helm.GetComponent<SkinnedMeshRenderer>();
        bodySmr = body.GetComponent<SkinnedMeshRenderer>();

        materials.AddRange(helmSmr.materials);
        materials.AddRange(bodySmr.materials);

        // The root bone comes from the first skinned renderer among all children, inactive ones
        // included, which need not be the pair just activated.
        _rootBone = GetComponentsInChildren<SkinnedMeshRenderer>(true)[0].rootBone;
        _bones = TkdAnimUtils.FlattenHierarchy(rootBone);

        var helmetMesh = helmSmr.sharedMesh;
        var bodyMesh = bodySmr.sharedMesh;

        var vertices = bodyMesh.vertices;
        var uvs = new Vector2[bodyMesh.vertexCount];
        var weights = bodyMesh.boneWeights;
        for (var i = 0; i < uvs.Length; i++) {
            // Height factor is 1 minus the squared y, clamped: y of 0.5 or -0.5 gives 0.75, and y
            // of 1 or more gives 0.
            var height = 1f- Mathf.Clamp01(Mathf.Pow(vertices[i].y, 2));
            // Left leg vertices get v 0 and right leg vertices v 1; the left test runs first, so a
            // vertex tied to both sides counts as left, and one tied to neither keeps (0, 0).
            if (CheckBones(weights[i], "Character1_LeftUpLeg", "Character1_LeftLeg", "Character1_LeftFoot", "Character1_LeftToeBase"))
            {
                uvs[i] = new Vector2(height, 0f);
            }
            else if (CheckBones(weights[i], "Character1_RightUpLeg", "Character1_RightLeg", "Character1_RightFoot", "Character1_RightToeBase"))
            {
                uvs[i] = new Vector2(height, 1f);
            }
        }

        // These writes go to the shared mesh, so every renderer using that mesh asset sees the new
        // channel.
        bodyMesh.uv2 = uvs;
        // The helmet gets a second UV channel of matching length with every entry at the default
        // value.
        helmetMesh.uv2 = new Vector2[helmetMesh.vertexCount];

        _isLoaded = true;

        SetupFx();

    }

    void SetupFx()
    {
        // Each effect is parented to this avatar; the stamina effect follows the avatar itself and
        // each trail follows its toe bone under the root bone.
        staminaLowFx = ((GameObject)Instantiate(Resources.Load("Particles/StaminaLow"))).GetComponent<TkdFollow>();
        staminaLowFx.follow = transform;
        staminaLowFx.transform.parent = transform;

        leftLegTrail = ((GameObject)Instantiate(Resources.Load("Particles/Trail"))).GetComponent<TkdFollow>();
        leftLegTrail.follow = rootBone.FindRecursive("Character1_LeftToeBase");
        leftLegTrail.transform.parent = transform;

        rightLegTrail = ((GameObject)Instantiate(Resources.Load("Particles/Trail"))).GetComponent<TkdFollow>();
        rightLegTrail.follow = rootBone.FindRecursive("Character1_RightToeBase");
        rightLegTrail.transform.parent = transform;

        // Low-end devices still create the effects but keep them inactive.
        if (TkdPerformanceSettings.GetIsLowEndDevice())
        {
            staminaLowFx.gameObject.SetActive(false);
            leftLegTrail.gameObject.SetActive(false);
            rightLegTrail.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// True if any of the four weight slots names one of the given bones, including slots with zero
    /// weight. The indices are into the body renderer's bones.
    /// </summary>
    bool CheckBones(BoneWeight weights, params string[] names)
    {
        return Array.Exists(names, x => x == bodySmr.bones[weights.boneIndex0].name) ||
                Array.Exists(names, x => x == bodySmr.bones[weights.boneIndex1].name) ||
                Array.Exists(names, x => x == bodySmr.bones[weights.boneIndex2].name) ||
                Array.Exists(names, x => x == bodySmr.bones[weights.boneIndex3].name);
    }

    public void ApplyTintSettings(TkdTintSettings tint)
    {
        this.tint = tint;
    }

    bool hasSetShader;

    void Update()
    {
        if (TkdPerformanceSettings.GetIsLowEndDevice())
        {
            // Low-end devices set the shader once per load and skip tinting entirely.
            if (!hasSetShader)
            {
                SetShader("Tkd/Character Shader no Rim Light");
            }
            return;
        }

        if (!hasSetShader)
        {
            SetShader("Tkd/Character Shader Rim Light");   
        }

        // Tint is applied each frame only after ApplyTintSettings has supplied settings.
        if (!tint) return;

        if (helmSmr)
        {
            foreach (var material in helmSmr.materials)
            {
                material.SetColor("_Tint", tint.TintColor);
                material.SetColor("_RimColor", tint.RimColor);
                material.SetFloat("_RimPower", tint.RimPower);
            }
        }

        if (bodySmr)
        {
            foreach (var material in bodySmr.materials)
            {
                material.SetColor("_Tint", tint.TintColor);
                material.SetColor("_RimColor", tint.RimColor);
                material.SetFloat("_RimPower", tint.RimPower);
            }
        }
    }

    void SetShader(string shaderName)
    {
        Shader shader = Shader.Find(shaderName);

        if (helmSmr)
        {
            foreach (var material in helmSmr.materials)
            {
                material.shader = shader;
            }
        }

        if (bodySmr)
        {
            foreach (var material in bodySmr.materials)
            {
                material.shader = shader;
            }
        }

        // Stays false while either renderer is missing, so Update retries the shader change every
        // frame.
        hasSetShader = helmSmr != null && bodySmr != null;
    }

    [SerializeField]
    public Color onHitRimPulse = new Color(0.64705884f, 0.64705884f, 0.64705884f, 0.3529412f);
    [SerializeField]
    public Color onHighlightRimPulse = new Color(0.64705884f, 0.64705884f, 0.64705884f, 0.3529412f);
}
