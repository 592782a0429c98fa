/*
 * Builds and runs the scene object for another player's hero. It loads the role prefab, turns off
 * gravity on the model, and makes the model clickable by attaching M_RoleSpriteClick and
 * registering it with the touch trigger.
 */
using UnityEngine;
// 替被控物件場景建立角色，控制角色運作，對應到ClientSystem及ClientModel
public class RoleSprite : GameObjectSprite
{
    protected const float BASE_PLAYER_SPEED = 3.0f;
    protected const string ROLE_RESOURCE_PATH = "Characters/RolePrefab";
    protected const string ROLE_UI_RESOURCE_PATH = "Characters/RoleUIPrefab";


    #region 建構函式
    public RoleSprite(GameObjectSprite_CreateParam CreateParam)
        : base(CreateParam)
    {
    }

    public override bool CreateInstance()
    {
        if (!CreateGameSprite(ROLE_RESOURCE_PATH))
            return false;
        m_Model.UseGravity(false);//將此角色的gravity取消
        // A missing M_ModelShowEffect only logs a warning; the null value is still passed to the
        // click component's Init.
        M_ModelShowEffect pModelShowEffect = m_Model.GetCharacter3dModel().GetComponent<M_ModelShowEffect>();
        if (pModelShowEffect == null)
        {
            Debug.LogWarning("RoleSprite.CreateInstance中無法取得M_ModelShowEffect");
        }
        M_RoleSpriteClick pRoleSpriteClick = m_Model.GetGameObject().AddComponent<M_RoleSpriteClick>();
        if (pRoleSpriteClick == null)
        {
            Debug.LogWarning("RoleSprite.CreateInstance中無法將M_RoleSpriteClick掛入玩家角色[" + m_ClientGameObjData.PlayerGraph.strRoleName + "]上");
            return false;
        }
        pRoleSpriteClick.Init(this, pModelShowEffect);

        // Registration happens only after the click component was added; if adding it fails, the
        // method returns false first.
        Project1App.instance.TouchTrigger.AddGameObject(m_Model.GetGameObject(), pRoleSpriteClick);

        return true;
    }



    #endregion

    public override void Update()
    {
        base.Update();
    }
}
