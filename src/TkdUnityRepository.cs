/*
 * Supplies game data from Unity Resources: text assets, animations, moves and avatars. Animations
 * and moves are parsed once per name and kept in static caches shared by every instance. Avatars
 * are parsed fresh on each call and paired with a newly instantiated mesh.
 */
using System.Collections.Generic;
using UnityEngine;

public class TkdUnityRepository : tkd.Repository, tkd_ai_player.ITextResourceRepository {
    static Dictionary<string, tkd.Anim> CachedAnimations = new Dictionary<string, tkd.Anim>();
    static Dictionary<string, tkd.Move> CachedMoves = new Dictionary<string, tkd.Move>();

    public override string LoadText(string path) {
        var textAsset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        // A missing or non-text asset makes the as-cast yield null, so reading text then throws.
        return textAsset.text;
    }

    public override tkd.Anim LoadAnim(string name) {
        if (!CachedAnimations.ContainsKey(name)) {
            CachedAnimations.Add(name, TkdAnimUtils.DeserializeAnim(TkdAnimUtils.LoadBinaryAsset("Animations/" + name)));
        }
        return CachedAnimations[name];
    }

    public override tkd.Move LoadMove(string name) {
        if (!CachedMoves.ContainsKey(name)) {
            CachedMoves.Add(name, TkdAnimUtils.DeserializeMove(TkdAnimUtils.LoadBinaryAsset("Moves/" + name)));
        }
        return CachedMoves[name];
    }

    public override tkd.Avatar LoadAvatarNew(string name, bool isAiPlayer = false) {
        // Not cached: each call builds its own avatar, so its userToken can hold its own mesh
        // instance.
        var avatar = TkdAnimUtils.DeserializeAvatar(TkdAnimUtils.LoadBinaryAsset("Avatars/" + name));
        if (isAiPlayer) {
            // AI opponents use a different mesh prefab. userToken links the avatar to the
            // TkdAvatarNew that the runner destroys on Dispose.
            avatar.userToken = (Object.Instantiate(Resources.Load("AIMeshOpponent", typeof(GameObject))) as GameObject).GetComponent<TkdAvatarNew>();
        } else {
            avatar.userToken = (Object.Instantiate(Resources.Load("AvatarMesh", typeof(GameObject))) as GameObject).GetComponent<TkdAvatarNew>();
        }
        return avatar;
    }
}
