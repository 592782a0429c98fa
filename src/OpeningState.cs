/// <summary>
/// Opening scene state: on entry it loads the saved sound and push-notification settings, enables
/// the GUI manager, then initializes and shows the opening UI; on exit it disables the GUI manager
/// again, and update adds nothing to the base state.
/// </summary>
public class OpeningState : GameFramework.SceneState
{

    public OpeningState(string name, string sceneName, GameFramework.GameApplication gameApplication)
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


        UI_SystemSoundSetting.Instance.LoadSystemSetting();
        UI_PushNotificationSetting.Instance.LoadSystemSetting();
        
        Project1App.instance.guiManager.SetEnable(true);
        UI_Opening.Instance.Initialize();
        UI_Opening.Instance.Show();
        
    }

    //在這裡寫更新
    public override void update()
    {
        base.update();
    }

    //在這裡寫結束
    public override void end()
    {
        base.end();
        Project1App.instance.guiManager.SetEnable(false);
    }



 
}
