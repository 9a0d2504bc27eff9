/*
 * Helpers for skeletal animation data. They flatten a transform hierarchy into a bone array, load
 * raw bytes from a Resources TextAsset, and pose bones from one stored frame or from a blend of
 * two frames. They also convert Anim, Move and tkd.Avatar to and from streams and files with
 * TkdSerializer. Bones are matched to frame data purely by array index, so the bone order must
 * match the order in which the frames were stored.
 */
using System.IO;
using tkd;
using ProtoBuf;
using System.Collections.Generic;
using UnityEngine;
using System;

public static class TkdAnimUtils
{
    /// <summary>
    /// Depth-first pre-order: a parent is added before its children, and children follow in sibling
    /// order.
    /// </summary>
    static void GetAllTransforms(Transform t, List<Transform> result)
    {
        result.Add(t);
        for (int i = 0; i < t.childCount; i++)
        {
            GetAllTransforms(t.GetChild(i), result);
        }
    }
    /// <summary>
    /// Example: root R with children A and B, where A has child C, gives R, A, C, B.
    /// </summary>
    public static Transform[] FlattenHierarchy(this Transform root)
    {
        List<Transform> result = new List<Transform>();
        GetAllTransforms(root, result);
        return result.ToArray();
    }

    public static byte[] LoadBinaryAsset(string path)
    {
        try
        {
            // If nothing is found at the path, the cast gives null and reading bytes throws. That
            // exception is logged with the path and then rethrown unchanged.
            var asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
            return asset.bytes;   
        }
        catch (Exception)
        {
            Debug.LogError("Failed to load: " + path);
            throw;
        }
        
    }

    public static void Apply(SkinnedMeshRenderer mr, Anim anim, int frameNumber)
    {
        // The bones come from the renderer's root bone flattened in pre-order, not from the
        // renderer's own bone list.
        Apply(FlattenHierarchy(mr.rootBone), anim, frameNumber);
    }

    public static void Apply(TkdAvatarNew avatar, Anim anim, int frameNumber)
    {        
        Apply(avatar.bones, anim, frameNumber);
    }

    static void Apply(Transform[] bones, Anim anim, int frameNumber)
    {
        // The loop runs over the bones array, so the frame must hold at least as many bone entries
        // as there are bones.
        var frame = anim.frames[frameNumber];

        for (int i = 0; i < bones.Length; i++)
        {
            // Stored components are turned into floats one at a time with ToFloat before they are
            // assigned as local position and rotation.
            var storedPosition = frame.bones[i].position;
            var storedRotation = frame.bones[i].rotation;

            var pos = new Vector3
                          {
                              x = storedPosition.x.ToFloat(),
                              y = storedPosition.y.ToFloat(),
                              z = storedPosition.z.ToFloat()
                          };

            var rot = new Quaternion()
                          {
                              x = storedRotation.x.ToFloat(),
                              y = storedRotation.y.ToFloat(),
                              z = storedRotation.z.ToFloat(),
                              w = storedRotation.w.ToFloat()
                          };         
            
            bones[i].localPosition = pos;
            bones[i].localRotation = rot;
        }
    }

    public static void Apply(TkdAvatarNew avatar, Anim aAnim, Anim bAnim, int aFrame, int bFrame, float weight)
    {
        Apply(avatar.bones, aAnim, bAnim, aFrame, bFrame, weight);
    }

    /// <summary>
    /// A weight of 0 gives the from-frame pose and 1 gives the to-frame pose. Stored values are
    /// passed straight to Slerp, which relies on the stored types converting to Vector3 and
    /// Quaternion.
    /// </summary>
    static void Apply(Transform[] bones, Anim fromAnim, Anim toAnim, int fromFrame, int toFrame, float weight)
    {
        var a = fromAnim.frames[fromFrame];
        var b = toAnim.frames[toFrame];
        
        for (int i = 0; i < bones.Length; i++)
        {
            bones[i].localPosition = Vector3.Slerp(a.bones[i].position, b.bones[i].position, weight);
            bones[i].localRotation = Quaternion.Slerp(a.bones[i].rotation, b.bones[i].rotation, weight);
        }
    }

    public static Anim DeserializeAnim(byte[] bytes)
    {        
        // The new instance is passed to the serializer as the target, and the returned object then
        // replaces it. If the cast fails, the method returns null.
        Anim result = new Anim();

        // The stream wraps the given bytes without copying them and is opened read-only.
        using (var stream = new MemoryStream(bytes, false))
        {
            var ser = new TkdSerializer();
            result = ser.Deserialize(stream, result, typeof(Anim)) as Anim;    
        }        

        return result;
    }

    public static Move DeserializeMove(byte[] bytes)
    {
        Move result = new Move();

        using (var stream = new MemoryStream(bytes, false))
        {
            var ser = new TkdSerializer();
            result = ser.Deserialize(stream, result, typeof(Move)) as Move;
        }

        return result;
    }

    public static tkd.Avatar DeserializeAvatar(byte[] bytes)
    {
        tkd.Avatar result = new tkd.Avatar();

        using (var stream = new MemoryStream(bytes, false))
        {
            var ser = new TkdSerializer();
            result = ser.Deserialize(stream, result, typeof(tkd.Avatar)) as tkd.Avatar;
        }

        return result;
    }

    public static void Serialize(Anim anim, string path)
    {
        // FileMode.Create replaces any existing file at the path. The stream is disposed once
        // serialization returns, even if it throws.
        using (FileStream fileStream = File.Open(path, FileMode.Create))
        {
            Serialize(anim, fileStream);
        }
    }

    public static void Serialize(Anim anim, Stream stream)
    {
        var ser = new TkdSerializer();
        ser.Serialize(stream, anim);
    }

    public static void Serialize(Move move, string path)
    {
        using (FileStream fileStream = File.Open(path, FileMode.Create))
        {
            Serialize(move, fileStream);
        }
    }

    public static void Serialize(Move move, Stream stream)
    {
        var ser = new TkdSerializer();
        ser.Serialize(stream, move);
    }

    public static void Serialize(tkd.Avatar avatar, string path)
    {
        using (FileStream fileStream = File.Open(path, FileMode.Create))
        {
            Serialize(avatar, fileStream);
        }
    }

    public static void Serialize(tkd.Avatar avatar, Stream stream)
    {
        var ser = new TkdSerializer();
        ser.Serialize(stream, avatar);
    }
}
