// Stand-in for the UdpKit networking library: its log, handed to the writer the game sets.
namespace UdpKit {
    public static class UdpLog {
        public const uint ERROR = 0;
        public const uint WARN = 16;
        public delegate void Writer(uint level, string message);

        static Writer writer;

        public static void SetWriter(UdpLog.Writer writer) {
            UdpLog.writer = writer;
        }

        public static void Error(string message) {
            if (writer != null) {
                writer(ERROR, message);
            }
        }
    }
}
