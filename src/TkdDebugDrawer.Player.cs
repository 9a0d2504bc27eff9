using UnityEngine;
using tkd;

public partial class TkdDebugDrawer : MonoBehaviour
{
	private void DrawPlayer(World w, int playerIndex) { }
}
