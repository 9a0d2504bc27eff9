/*
 * Validation reports its result through a callback handler instead of a return value.
 */
namespace Hello.Validation
{
    public delegate void ValidationResultHandler(ValidationResult pResult);

    public interface IValidatable
    {
        void Validate(ValidationResultHandler pResultHandler);
    }

}
