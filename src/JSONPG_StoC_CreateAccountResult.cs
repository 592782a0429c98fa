/// <summary>
/// S->C 建立帳號結果
/// </summary>
public class JSONPG_StoC_CreateAccountResult
{
    /// <summary>
    /// PKID 4.
    /// </summary>
    public int PKID = 4;

    public int emCreateAccountResult; //CreateAccount_Result

    public string AccountName;      // 複製原帳號名稱(登一次)
}
