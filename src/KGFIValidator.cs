/// <summary>
/// Interface of a validation message holder, which is supposed to either return null (or an empty string)
/// or an explanation for failed validation.
/// </summary>
public interface KGFIValidator
{
    /// <summary>
    /// Returns a message list describing any validation failures.
    /// </summary>
    KGFMessageList Validate();
}
