/*
 * A loading state that queues each not-yet-loaded dependency on a ChainReaction, alternating with
 * progress actions. The chain ends by switching the session to the next state. Update advances the
 * chain every frame, so loading spreads over frames while the load view is shown.
 */
using System;
using System.Collections.Generic;
using RenvaTra.ChainReaction;
using Hello.Dependency;

public class StateLoad : BaseState {
    BaseState _nextState;
    ChainReaction _chainReaction = new ChainReaction();
    bool _showViewLoad;

    public StateLoad(BaseState pNextState, IList<IDependency> pLoadThese, ApplicationSession pSession, bool pShowViewLoad = true) {
        session = pSession;

        _nextState = pNextState;
        _showViewLoad = pShowViewLoad;

        // Progress is the index over the full list, including skipped items. For example, with 4
        // dependencies and the first already loaded, the progress actions report 0.5, 0.75 and 1.
        for (int i = 0; i < pLoadThese.Count; i++) {
            IDependency dep = pLoadThese[i];

            if (dep.isLoaded) {
                continue;
            }

            _chainReaction.Add(new DependencyLoadChainEvent(dep));
            float progress = (float)(i + 1) / pLoadThese.Count;
            // progress and dep are declared inside the loop, so each lambda captures its own pair
            // of values.
            _chainReaction.AddAction(() => { UpdateProgress(progress, dep.GetType().Name); });
        }

        // Added last, so the state switch runs only after every queued load and progress action.
        _chainReaction.AddAction(() => { session.GotoState(_nextState, true); });
    }

    void UpdateProgress(float pProgress, string pText) {
        if (!_showViewLoad) {
            return;
        }
        // Re-shows the load view if it has started hiding while loads are still pending.
        if (viewManager != null && viewManager.GetView<ViewLoad>().state == View.State.HIDING) {
            viewManager.AddToActiveViews<ViewLoad>().SetState(ViewLoad.LoadState.Loading);
        }
    }

    public override void Begin() {
        // Forces a garbage collection before any loading starts.
        GC.Collect();
        if (viewManager != null && _showViewLoad) {
            viewManager.AddToActiveViews<ViewLoad>().SetState(ViewLoad.LoadState.Loading);
        }
        UpdateProgress(0, "Begin");
    }

    public override void End() {
    }

    public override void Update() {
        _chainReaction.Update();
    }

    public override IList<IDependency> GetDependencies() {
        return new IDependency[0] { };
    }
}
