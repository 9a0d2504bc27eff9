/*
 * Declares a sealed attribute class in Hello.Validation with no members.
 */
namespace Hello.Validation {
	public sealed class ValidationAttribute : System.Attribute {
	}
}
