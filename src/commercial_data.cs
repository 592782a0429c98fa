/// <summary>
/// Holds only the commercial_record array in data, which is null until assigned.
/// </summary>
public class commercial_data
{
    public commercial_record[] data;
}
