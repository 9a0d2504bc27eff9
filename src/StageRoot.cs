/*
 * Declares StageRoot as a subclass of ArenaRoot with no members of its own.
 */
using Hello.Singleton;using UnityEngine;
using SelleNo;

public class StageRoot : ArenaRoot {}
