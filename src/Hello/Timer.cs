/*
 * Declares the public class Timer in Hello; it has no members.
 */
namespace Hello {
	public class Timer {
	}
}
