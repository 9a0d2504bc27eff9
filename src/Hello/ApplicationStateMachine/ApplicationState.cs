/*
 * Base for application states. Begin, End and Update do nothing unless a subclass overrides them.
 */
namespace Hello.ApplicationStateMachine
{
    public class ApplicationState
    {
        public virtual void Begin()
        {

        }

        public virtual void End()
        {

        }

        public virtual void Update()
        {

        }
    }
}
