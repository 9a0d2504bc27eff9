/// <summary>
/// The action codes under the name the states use; the values are tkd.Action's.
/// </summary>
public enum TkdActions : byte {
    PreGameStep = tkd.Action.PreGameStep
}
