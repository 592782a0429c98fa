/// <summary>
/// Enumeration exposed in the Unity Inspector for configuration only.
/// 
/// </summary>
public enum KGFeItemsPerPage
{
    /// <summary>
    /// Each value equals its item count, so casting to int gives the page size.
    /// </summary>
    e10 = 10,
    e25 = 25,
    e50 = 50,
    e100 = 100,
    e250 = 250,
    e500 = 500,
}
