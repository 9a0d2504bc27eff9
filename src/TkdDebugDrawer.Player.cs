using UnityEngine;
using tkd;

public partial class TkdDebugDrawer : MonoBehaviour
{
	/// <summary>
	/// The avatar's body and hurtboxes, and the hitboxes of the move it plays while they strike.
	/// </summary>
	private unsafe void DrawPlayer(World w, int playerIndex)
	{
		var avatar = w.Avatars[playerIndex];
		if (avatar == null) return;
		var p = w.Player(playerIndex);

		foreach (var c in avatar.colliders)
		{
			DrawCollider(c, p->Position, p->Flip);
		}

		var move = avatar.FindMove(p->Move);
		if (move.IsAttack && p->MoveFrame >= move.activeStart && p->MoveFrame < move.activeEnd)
		{
			foreach (var c in move.colliders)
			{
				DrawCollider(c, p->Position, p->Flip);
			}
		}
	}
}
