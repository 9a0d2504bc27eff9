using System;
using System.IO;
using ProtoBuf.Meta;

/// <summary>
/// The game's protobuf model: reads and writes the avatar, move and animation data (tkd.Avatar,
/// tkd.Move, tkd.Anim and what they hold), whose contracts are declared on the types themselves.
/// </summary>
public class TkdSerializer : TypeModel
{
    private static readonly RuntimeTypeModel model = RuntimeTypeModel.Create();

    public new object Deserialize(Stream source, object value, Type type)
    {
        return model.Deserialize(source, value, type);
    }

    public new void Serialize(Stream dest, object value)
    {
        model.Serialize(dest, value);
    }
}
