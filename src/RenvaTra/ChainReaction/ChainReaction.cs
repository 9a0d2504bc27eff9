/*
 * Queues events and plays them in order from a per-frame Update. An event is begun when it reaches
 * the front and updated on later frames. It is ended once CheckComplete is true, and the next one
 * begins in the same call. Add gives every event the shared clock (real time since startup) and
 * gives time events a link back to the chain. The helper events run an action once, wait some
 * seconds, or wait for a condition.
 */
using System;
using System.Collections.Generic;

namespace RenvaTra.ChainReaction
{
    /// <summary>
    /// Runs its events one after another: each begins when the one before it is complete.
    /// </summary>
    public class ChainReaction
    {
        private Queue<IChainReactionEvent> _events = new Queue<IChainReactionEvent>();
        private IChainReactionEvent _current;
        private ITimeProvider _timeProvider = new RealtimeProvider();

        /// <summary>
        /// True only when nothing is running and nothing is queued; an event still waiting keeps it
        /// false.
        /// </summary>
        public bool isEmpty { get { return _current == null && _events.Count == 0; } }

        public void Add(IChainReactionEvent pEvent)
        {
            // Set before queueing so that events can read the time from Begin onward.
            pEvent.timeProvider = _timeProvider;
            IChainReactionTimeEvent timeEvent = pEvent as IChainReactionTimeEvent;
            if (timeEvent != null)
            {
                timeEvent.chainReaction = this;
            }
            _events.Enqueue(pEvent);
        }

        public void AddAction(Action pAction)
        {
            Add(new ActionEvent(pAction));
        }

        public void AddDelay(float pSeconds)
        {
            Add(new DelayEvent(pSeconds));
        }

        public void WaitUntil(Func<bool> pCondition)
        {
            Add(new WaitEvent(pCondition));
        }

        /// <summary>
        /// Advances the chain as far as it can go this frame.
        /// </summary>
        public void Update()
        {
            // Loops so that events finishing at once all run in one call. Example: two actions and
            // a delay queued together run both actions and begin the delay in a single Update.
            while (true)
            {
                if (_current == null)
                {
                    if (_events.Count == 0)
                    {
                        return;
                    }
                    _current = _events.Dequeue();
                    // A new event is checked for completion in the same pass, without an Update
                    // first; Update only runs on later calls.
                    _current.Begin();
                }
                else
                {
                    _current.Update();
                }
                if (!_current.CheckComplete())
                {
                    return;
                }
                _current.End();
                // Cleared before looping, so an event added from inside an action is picked up in
                // the same call, after those already queued.
                _current = null;
            }
        }

        private class RealtimeProvider : ITimeProvider
        {
            /// <summary>
            /// Real time since startup is not affected by the game's time scale, so delays still
            /// run when the scale is zero.
            /// </summary>
            public float Now() { return UnityEngine.Time.realtimeSinceStartup; }
        }

        private class ActionEvent : IChainReactionEvent
        {
            private Action _action;
            public ActionEvent(Action pAction) { _action = pAction; }
            public ITimeProvider timeProvider { get; set; }
            public void Begin() { _action(); }
            public void Update() { }
            public void End() { }
            public bool CheckComplete() { return true; }
        }

        private class DelayEvent : IChainReactionEvent
        {
            private float _seconds;
            private float _end;
            public DelayEvent(float pSeconds) { _seconds = pSeconds; }
            public ITimeProvider timeProvider { get; set; }
            /// <summary>
            /// The end time is fixed at Begin, so the delay counts from when the event starts, not
            /// from when it was added. Example: 2 seconds begun at 10.0 completes once Now reaches
            /// 12.0.
            /// </summary>
            public void Begin() { _end = timeProvider.Now() + _seconds; }
            public void Update() { }
            public void End() { }
            /// <summary>
            /// A zero or negative delay completes in the same Update that begins it.
            /// </summary>
            public bool CheckComplete() { return timeProvider.Now() >= _end; }
        }

        private class WaitEvent : IChainReactionEvent
        {
            private Func<bool> _condition;
            public WaitEvent(Func<bool> pCondition) { _condition = pCondition; }
            public ITimeProvider timeProvider { get; set; }
            public void Begin() { }
            public void Update() { }
            public void End() { }
            /// <summary>
            /// First tested in the Update that begins the event, then once per Update until it
            /// returns true.
            /// </summary>
            public bool CheckComplete() { return _condition(); }
        }
    }
}
