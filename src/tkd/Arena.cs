/*
 * Exposes the global Arena.Dojang value as the constant tkd.Arena.Dojang.
 */
namespace tkd {
    public static class Arena {
        public const global::Arena Dojang = global::Arena.Dojang;
    }
}
