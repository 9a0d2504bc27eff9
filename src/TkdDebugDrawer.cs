/*
 * Draws translucent debug quads for colliders after the camera renders. OnPostRender does nothing
 * until the static runner is set. It then loads the box shader and material lazily, returns last
 * frame's meshes to the free pool, and draws both players from the runner's confirmed state.
 * DrawCollider turns a collider into a quad mesh and draws it at a depth chosen by its collider
 * type.
 */
using UnityEngine;
using System.Collections.Generic;
using tkd;
using tkd_data;

public partial class TkdDebugDrawer : MonoBehaviour
{
	public static TkdGameRunner runner;

	Shader xyQuadShader;
	Material xyQuadMaterial;

	List<Mesh> meshBufferFree = new List<Mesh>();
	List<Mesh> meshBufferInUse = new List<Mesh>();

	/// <summary>
	/// Reuses a free pooled mesh when one exists. Every mesh handed out counts as in use until the
	/// next OnPostRender frees it.
	/// </summary>
	Mesh GetQuadMesh(RectCorners c)
	{
		Mesh mesh;

		if (meshBufferFree.Count > 0)
		{
			mesh = meshBufferFree[0];
			meshBufferFree.RemoveAt(0);
		}
		else
		{
			mesh = new Mesh();
		}

		mesh.vertices = new Vector3[] {
			(Vector3)c.ul,
			(Vector3)c.ur,
			(Vector3)c.lr,
			(Vector3)c.ll
		};

		// Two triangles over ul, ur, lr and ll cover the quad.
		mesh.triangles = new int[] { 0, 1, 2, 2, 3, 0 };
		mesh.RecalculateNormals();
		meshBufferInUse.Add(mesh);
		return mesh;
	}

	void OnPostRender()
	{
		if (runner == null) return;
		if (!xyQuadShader) xyQuadShader = (Shader)Resources.Load("BoxShader", typeof(Shader));
		if (!xyQuadMaterial) xyQuadMaterial = new Material(xyQuadShader);

		meshBufferFree.AddRange(meshBufferInUse);
		meshBufferInUse.Clear();

		DrawPlayer(runner.confirmedState, 0);
		DrawPlayer(runner.confirmedState, 1);
	}

	void DrawCollider(RectCollider c, Real3 pos, bool flip)
	{
		var quad = GetQuadMesh(c.rect.GetCorners((Real2)pos, c.rotation, flip));

		// Bodies are drawn at 0, hitboxes at −0.1 and hurtboxes at −0.2 in z, so the kinds are
		// drawn at separate depths. Any other type stays at 0.
		float zOffset = 0;
		switch (c.type)
		{
			case ColliderType.Body: zOffset = 0; break;
			case ColliderType.Hitbox: zOffset = 0.1f; break;
			case ColliderType.Hurtbox: zOffset = 0.2f; break;
		}

		// Alpha is fixed at 0.25 so overlapping boxes stay visible.
		xyQuadMaterial.SetColor("_Color", new Color(c.color.r, c.color.g, c.color.b, 0.25f));
		xyQuadMaterial.SetPass(0);
		Graphics.DrawMeshNow(quad, Matrix4x4.TRS(new Vector3(0, 0, -zOffset), Quaternion.identity, Vector3.one));
	}
}
