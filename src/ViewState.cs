/// <summary>
/// The view states by the names the states compare against; Idle is a view that has finished
/// its in transition and shows.
/// </summary>
public static class ViewState
{
	public const View.State Idle = View.State.SHOWING;
}
