 
/*
 * Contracts for chain reaction events. Each event reads time from an assigned provider, exposes
 * Begin, Update and End steps, and reports completion through CheckComplete. Time events also
 * carry a ChainReaction reference.
 */
namespace RenvaTra.ChainReaction
{
    public interface ITimeProvider
    {
        float Now();
    }

    public interface IChainReactionEvent
    {
        ITimeProvider timeProvider { get; set; }

        void Begin();
        void Update();
        void End();

        bool CheckComplete();
    }

    public interface IChainReactionTimeEvent : IChainReactionEvent
    {
        ChainReaction chainReaction { get; set; }
    }
    
}
