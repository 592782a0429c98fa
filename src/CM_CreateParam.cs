
//提供一個資料結構,記錄法物建立時可能由外部傳入的參數
public class CM_CreateParam
{
    /// <summary>
    /// Plain public fields with no initialisers or checks, so each one holds the language default
    /// (zero, false or null) until the caller that builds the object sets it.
    /// </summary>
    public ENUM_ObjectType  emGameObjType;  //遊戲物件類型
    public int              iParamID;       //對應其所需DBID,要使用Enum_ObjectType中的型態
    public int              iMaxHP;         //最大HP,HPbar用
    public int              iMaxMP;         //最大MP,MPbar用
    public int              iLv;            //等級
    public float            fCollisionSize; //碰撞體積
    public bool             bBoss;
    public S_RoleAttr       sRoleAttr;      //角色屬性
}
