/// <summary>
/// Interface to flag a class supporting tags.
/// </summary>
public interface KGFITaggable
{
    /// <summary>
    /// Returns the tags of this object.
    /// </summary>
    string[] GetTags();
}
