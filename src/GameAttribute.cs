using UnityEngine;

/// <summary>
/// Base of the data assets a GenericLoader loads from Resources by path and hands out by id.
/// </summary>
public class GameAttribute : ScriptableObject
{
}
