// Tests that need the engine stand-in's runtime (PlayerPrefs, Resources.Load of Assets/, the
// object model) wait for it: remove this reason from their [Fact] once the engine is in.
static class Engine
{
    public const string Waits = "waits for the engine stand-in's PlayerPrefs, Resources and objects";
}
