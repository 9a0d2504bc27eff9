// Stands in for More Effective Coroutines (MEC): the game imports its namespace and uses nothing from it.
namespace MEC {
    internal static class Timing { }
}
