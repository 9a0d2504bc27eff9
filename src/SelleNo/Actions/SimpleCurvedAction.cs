namespace SelleNo.Actions {
	/// <summary>
	/// Tweens one value of its target from fromValue to toValue over the action's time.
	/// </summary>
	public abstract class SimpleCurvedAction<T> : CalmefenAction
	{
		public T fromValue;
		public T toValue;

		protected abstract T CurrentValue();

		protected abstract void ApplyValues(T from, T to, float time);

		/// <summary>
		/// The value is set where the playhead lands (toTime), whichever way it moves.
		/// </summary>
		public override void OnAction(float fromTime, float toTime){
			ApplyValues(fromValue, toValue, toTime);
		}
	}
}
