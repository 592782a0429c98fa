/// <summary>
/// Pairs a dungeon ID with the magic object kept for that dungeon.
/// </summary>
public class S_MagicObjAdapter
{

	public int				 DungeonID; ///地城ID
	
	public C_MagicObj 		 pMagicObj; ///真實的魔法物件

	public 	S_MagicObjAdapter() { pMagicObj = null; } ///建構式不作事

	public void  Reset() ///須初始化 
	{ 
		pMagicObj = null; 
	}

	public void SetMagicObj(C_MagicObj pObj) ///將初值設定到 pMagicObj 中
	{ 
		// Clears the previous object before storing the new one.
		Reset(); 
		pMagicObj = pObj; 
	}  
}
