/*
 * Role selection scene: begin enables the GUI and refreshes role data, update drives the client
 * game object system, and end disables the GUI and clears UI roles. Static handlers turn
 * create-role and login-role server results into notify boxes; a successful creation refreshes the
 * role list, and closing a login-role failure disconnects from the game server and returns to
 * LoginState through a loading change.
 */
using UnityEngine;

public class SelectRoleState : GameFramework.SceneState
{
    private const string AVATAR_GAMEOBJECT_NAME = "avatar";

    private string Account;
    private string Password;
    private GameObjectSprite m_CreaterRoleSprite;
    private float m_LastAnimotionTimer;

    public SelectRoleState(string name, string sceneName, GameFramework.GameApplication gameApplication)
        : base(name, sceneName, gameApplication)
    {
    }

    protected Project1App gameApplication
    {
        get { return this.fc as Project1App; }
    }

    //在這裡寫初始化
    public override void begin()
    {
        base.begin();

        initUI();

        Project1App.RoleSys().RefreshSelectRoleData();
    }

    //在這裡寫更新
    public override void update()
    {
        base.update();

        gameApplication.ClientGameObjSys.update();
    }

    //在這裡寫結束
    public override void end()
    {
        endUI();
        // UI roles are cleared after the GUI is disabled and before the base end runs.
        gameApplication.ClientGameObjSys.ClearUIRole();
        base.end();
    }

    /////////////////////////////////////////////////////////////////////////////////////
    /// 初始化UI
    private void initUI()
    {
        Project1App.instance.guiManager.SetEnable(true);
    }

    /// 結束UI
    public void endUI()
    {
        Project1App.instance.guiManager.SetEnable(false);
    }

    /// 鎖定或不鎖定UI
    private void lockAllUI(bool isLock)
    {

    }


    /////////////////////////////////////////////////////////////////////////////////////

    Project1App getApplication()
    {

        return this.gameApplication;

    }



    //角色變身后
    private void changeAvatarHandler(int sex, int faceType, int hairType, int hairColor, int weaponType)
    {


    }

    /// 創建角色成功的動作
    public static void CreateRoleSuccessResultHandler()
    {
        // After a successful creation the naming UI closes, the loading overlay shows, and role
        // data is refreshed so the new role appears.
        UI_LoginSetName.Instance.Hide();

        UI_IOnLoading.Instance.Show();

        Project1App.RoleSys().RefreshSelectRoleData();


        // 記給 appsflyers 角色創建
        GameAppsFlyerManager.Instance.TrackCreateRole();
    }

    /// 創建角色失敗的動作
    public static void CreateRoleFaultResultHandler(CreateRoleResult createRoleResult)
    {
        Debug.LogWarning("創角失敗!:" + createRoleResult);

        // The message is the generic failure text plus a reason chosen by the result; results not
        // listed get no reason, and the notice has no button callback.
        string FaultMsgStrID = GameDataDB.StrID(12);//創建角色失敗!\n
        switch (createRoleResult)
        {
            case CreateRoleResult.AccountFail:      //工作層創建失敗
                FaultMsgStrID += GameDataDB.StrID(16);//找不到帳號
                break;

            case CreateRoleResult.RoleNameExist:    //欲創建的角色名已被其他角色使用
                FaultMsgStrID += GameDataDB.StrID(17);//角色名稱重複
                break;

            case CreateRoleResult.RoleFull:         //帳號已達角色數量上限
                FaultMsgStrID += GameDataDB.StrID(18);//角色數量已滿
                break;

            case CreateRoleResult.RoleParamError:   //角色參數錯誤
                FaultMsgStrID += GameDataDB.StrID(19);//角色參數錯誤
                break;

            case CreateRoleResult.DBInsertRoleError://DB新增角色失敗
                FaultMsgStrID += GameDataDB.StrID(20);//DB新增角色失敗
                break;

            case CreateRoleResult.ReadRoleError:    //創建後讀取任務狀態錯誤
                FaultMsgStrID += GameDataDB.StrID(21);//新增角色後讀取失敗
                break;
        }
        UI_OkCancelBox.Instance.SetNotifyBox(FaultMsgStrID, 50, null, null);

    }

    /// 成功選擇角色的動作
    public static void LoginRoleSuccessResultHandler()
    {
    }

    /// 選擇角色失敗的動作
    public static void LoginRoleFaultResultHandler(LoginRoleResult loginRoleResult)
    {
        Debug.LogWarning("選擇角色登入失敗!:" + loginRoleResult);

        // Unlike the create-role message, the numeric code goes at the end after the reason, so
        // RoleFull gives StrID(11) + StrID(43) + ":" + its int value.
        string FaultMsgStrID = GameDataDB.StrID(11); //選擇角色登入失敗!\n
        switch (loginRoleResult)
        {
            case LoginRoleResult.Null:              //空
                FaultMsgStrID += GameDataDB.StrID(33);//未知錯誤
                break;

            // Success is mapped too, so if this handler receives it the box shows the failure
            // header followed by the success text.
            case LoginRoleResult.Success:           //登入成功
                FaultMsgStrID += GameDataDB.StrID(34);//登入成功
                break;

            case LoginRoleResult.AccountFail:       //帳號驗證失敗
                FaultMsgStrID += GameDataDB.StrID(35);//帳號驗證失敗
                break;

            case LoginRoleResult.RoleFail:          //角色驗證失敗
                FaultMsgStrID += GameDataDB.StrID(36);//角色驗證失敗
                break;

            case LoginRoleResult.LoadRoleFail:      //角色存檔讀取失敗
                FaultMsgStrID += GameDataDB.StrID(37);//角色存檔讀取失敗
                break;

            case LoginRoleResult.CreateGameRoleFail:  //玩家建立失敗
                FaultMsgStrID += GameDataDB.StrID(38);//角色建立失敗
                break;

            case LoginRoleResult.GetGameRoleFail:     //向工具層取代理人角色資料失敗
                FaultMsgStrID += GameDataDB.StrID(39);//向工具層取代理人角色資料失敗
                break;

            case LoginRoleResult.RoleLoading:     //登入中, 此角色暫時無法進入遊戲
                FaultMsgStrID += GameDataDB.StrID(40);//登入中, 此角色暫時無法進入遊戲
                break;

            case LoginRoleResult.DoubleFail:      //登入失敗, 可能是角色上線狀態延遲
                FaultMsgStrID += GameDataDB.StrID(41);//登入失敗, 可能是角色上線狀態延遲
                break;

            case LoginRoleResult.TimeOut:      //登入Timeout
                FaultMsgStrID += GameDataDB.StrID(42);//登入Timeout
                break;

            case LoginRoleResult.RoleFull:      //伺服器人數已到達上限
                FaultMsgStrID += GameDataDB.StrID(43);//伺服器人數已到達上限
                break;
        }

        FaultMsgStrID += string.Format(":{0}", (int)loginRoleResult);

        // 跳出錯誤箱型
        UI_OkCancelBox.Instance.SetNotifyBox(FaultMsgStrID, 50,
            new MouseEventCallbackDelegate(OnLoginRoleFaultBtn), null);
    }

    /// <summary>
    /// Drops the game server connection before changing back to LoginState, whose begin resets role
    /// and friend data.
    /// </summary>
    private static void OnLoginRoleFaultBtn(NGUIButton btn)
    {
        Project1App.instance.serverSevice.DisconnectGameServer();
        Project1App.instance.ChangeStateByLoading("LoginState");
    }



}
