/*
 * Holds one current state of type T and drives it. Update forwards to the current state, and
 * ChangeState switches states while raising exit and init events around the switch.
 */
using System;

namespace Hello.ApplicationStateMachine
{
    public class ApplicationStateHandler<T> where T : ApplicationState
    {
        public T currentState;
        public event Action<T> StateInitHandler;
        public event Action<T> StateExitHandler;

        public void Update()
        {
            if(currentState != null)
                currentState.Update();
        }

        /// <summary>
        /// Order is old End, exit event, assignment, init event, new Begin, so init listeners see
        /// the new state before it begins. pState must not be null, since Begin is called on it.
        /// </summary>
        public void ChangeState(T pState)
        {
            if(currentState != null)
            {
                currentState.End();
                if(StateExitHandler != null)
                    StateExitHandler(currentState);
            }

            currentState = pState;

            if(StateInitHandler != null)
                StateInitHandler(currentState);

            currentState.Begin();
        }
    }
}
