/// <summary>
/// What View.CreateInTransition and CreateOutTransition return; they create none (null).
/// </summary>
public class ViewTransitionChainEvent
{
}
