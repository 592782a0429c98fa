/// <summary>
/// Story intro scene state: on entry it enables the GUI manager and then initializes and shows the
/// story UI; update and end add nothing to the base state, so the GUI manager stays enabled on
/// exit.
/// </summary>
public class StoryState : GameFramework.SceneState
{

    public StoryState(string name, string sceneName, GameFramework.GameApplication gameApplication)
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

        //開啟UI
        Project1App.instance.guiManager.SetEnable(true);
        //新手
        UI_StoryBeing.Instance.Initialize();
        UI_StoryBeing.Instance.Show();
        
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
    }
}
