/*
 * Declares the public class ValidationResult in Hello.Validation; it has no members.
 */
namespace Hello.Validation {
	public class ValidationResult {
	}
}
