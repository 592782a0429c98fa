/*
 * Drives one pet-training slot's command button: it shows the button text and cost, and on click
 * it sends the slot's current operation to the server. Subclasses set the operation, money type
 * and cost, and call ShowCmdBtn. OnCmdBtnClick either checks things first (training count, reward
 * space) or asks the user through a confirm box whose callback checks the funds. All routes end in
 * DoCommand, which shows the wait indicator and sends the matching JsonSlot_Pet request for
 * m_SlotPos. Init must run first, because every other method uses the objects it looks up.
 */
using DG.Tweening;
using GameFramework;

public class cUIPetTraining_StateBase
{
    #region 變數
    /// <summary>
    /// local slot位置
    /// </summary>
    protected int m_SlotPos;
    /// <summary>
    /// local可視物件
    /// </summary>
    protected UnityEngine.GameObject m_Root;
    /// <summary>
    /// 操作按鈕
    /// </summary>
    protected NGUIButton m_CmdBtn;
    /// <summary>
    /// Shown by ShowCmdBtn when the cost is in NormalMoney.
    /// </summary>
    protected NGUISprite m_MoneyIcon;
    /// <summary>
    /// 道具商城貨幣
    /// </summary>
    protected NGUISprite m_ItemMallMoneyIcon;
    /// <summary>
    /// Shows the cost as " x N" beside whichever currency icon is visible.
    /// </summary>
    protected NGUILabel m_MoneyLab;
    /// <summary>
    /// 當前操作狀態
    /// </summary>
    protected ENUM_PetTrainingOp m_emTrainingOp;
    /// <summary>
    /// 操作需要花費的貨幣類型
    /// </summary>
    protected ENUM_MoneyType m_emMoneyType;
    /// <summary>
    /// 與貨幣類型對應需要花費的貨幣數量
    /// </summary>
    protected int m_MoneyCount;
    /// <summary>
    /// 試煉資訊
    /// </summary>
    protected S_PetTraining m_PetTrainingInfo;
    /// <summary>
    /// 當前是否存在
    /// </summary>
    private bool m_bVisible = true;
    #endregion

    /// <summary>
    /// 呼叫初始化
    /// </summary>
    public virtual void Init(int SlotPos,UnityEngine.GameObject RootObj, string RootName, NGUIButton pCmdBtn)
    {
        // The slot position is the only argument that DoCommand passes to the JsonSlot_Pet
        // requests.
        m_SlotPos = SlotPos;
        m_Root = NGUICustomTools.GetGameObject(RootObj , RootName, true);
        m_CmdBtn = pCmdBtn;
        // The currency icons and label are looked up as children of the command button, so pCmdBtn
        // must not be null.
        m_MoneyIcon = NGUICustomTools.GetChild<NGUISprite>(m_CmdBtn.GetGameObject(), "MoneySprite");
        m_ItemMallMoneyIcon = NGUICustomTools.GetChild<NGUISprite>(m_CmdBtn.GetGameObject(), "ItemMallMoneySprite");
        m_MoneyLab = NGUICustomTools.GetChild<NGUILabel>(m_CmdBtn.GetGameObject(), "MoneyLab");
    }

    /// <summary>
    /// 呼叫釋放
    /// </summary>
    public virtual void Release()
    {
    }

    /// <summary>
    /// 主更新
    /// </summary>
    public virtual void Update()
    {

    }

    /// <summary>
    /// 設定可視
    /// </summary>
    /// <param name="bValue"></param>
    public virtual void SetVisible(bool bValue)
    {
        // The flag is stored along with the object state, so GetVisible can answer without
        // querying the scene.
        m_Root.SetActive(bValue);
        m_bVisible = bValue;
    }

    /// <summary>
    /// 取得可視
    /// </summary>
    /// <returns></returns>
    public bool GetVisible()
    {
        return m_bVisible;
    }

    /// <summary>
    /// 顯示試煉類型
    /// </summary>
    public virtual void ShowPetTraining(S_PetTraining pPetTrainingInfo)
    {
        // Only DoGetStepReward reads this; it warns and stops if the value is still null.
        m_PetTrainingInfo = pPetTrainingInfo;
    }

    /// <summary>
    /// 設定操作按鈕
    /// </summary>
    /// <param name="Msg"></param>
    protected void ShowCmdBtn(string Msg)
    {
        // All cost widgets are hidden first, so a cost of zero or less leaves a button with text
        // only.
        m_CmdBtn.Text = Msg;
        //隱藏貨幣Icon
        m_MoneyIcon.SetVisible(false);
        m_ItemMallMoneyIcon.SetVisible(false);
        m_MoneyLab.SetVisible(false);

        // Example: m_MoneyCount 0 returns here with the icons and label hidden; 5 with NormalMoney
        // shows the normal icon and " x 5".
        if(m_MoneyCount <= 0 )
        {
            return;
        }

        //判斷Icon使用
        switch( m_emMoneyType )
        {
            case ENUM_MoneyType.NormalMoney:
                {
                    m_MoneyIcon.SetVisible(true);
                }
                break;
            case ENUM_MoneyType.ItemMallMoney:
                {
                    m_ItemMallMoneyIcon.SetVisible(true);
                }
                break;
            default:
                // For an unhandled money type, both icons stay hidden, but the label still shows
                // the count below.
                UnityEngine.Debug.LogWarning("沒有針對[" + m_emMoneyType + "]顯示Icon");
                break;
        }
        //解開貨幣物件
        m_MoneyLab.SetVisible(true);

        //更新數值
        m_MoneyLab.Text = string.Format(" x {0}", m_MoneyCount);
    }

    /// <summary>
    /// 取得詢問用戶的字串
    /// </summary>
    /// <param name="emTrainingOp"></param>
    /// <param name="emMoneyType"></param>
    /// <param name="Count"></param>
    /// <returns></returns>
    public static string GetAskUserString(ENUM_PetTrainingOp emTrainingOp, ENUM_MoneyType emMoneyType, int Count)
    {
        //編號
        int nFunctionID = 0;
        
        //依類型建立可以使用的編號訊息
        switch (emTrainingOp)
        {
            // The operation picks the StrID that is put into message 1167; only these three
            // operations can be asked about.
            case ENUM_PetTrainingOp.RefindPath:
                { nFunctionID = 1158; }break;
            case ENUM_PetTrainingOp.FinishRightNow:
                { nFunctionID = 1170; }break;
            case ENUM_PetTrainingOp.UnlockPetSlot:
                { nFunctionID = 1168; }break;
            // StarTraining and GetStepReward reach here, but OnCmdBtnClick returns for them before
            // it asks.
            default:
                UnityEngine.Debug.LogWarning("沒有針對[" + emTrainingOp + "]設計字串取得方式");
                return string.Empty;
        }

        //沒有花費類型
        if( Count <= 0)
        {
            // A request that costs nothing gets an empty string, and OnCmdBtnClick then opens no
            // dialog.
            UnityEngine.Debug.LogWarning("沒有設定任何花費,無法執行");
            return string.Empty;
        }

        //依貨幣類型建立編號
        int nMoneyID = 0;
        // The money type picks the StrID of the currency name, which is passed as the first
        // argument of message 1171.
        switch (emMoneyType)
        {
            case ENUM_MoneyType.NormalMoney:
                {
                    nMoneyID = 53;//幣
                }
                break;
            case ENUM_MoneyType.ItemMallMoney:
                {
                    nMoneyID = 54;//幣
                }
                break;
            default:
                UnityEngine.Debug.LogWarning("沒有針對[" + emMoneyType + "]設計判斷方式");
                return string.Empty;
        }

        //開始組合字串
        string strAskMsg = string.Format(GameDataDB.StrID(1167), GameDataDB.StrID(nFunctionID));

        //換行
        strAskMsg += "\n";

        //補充訊息
        strAskMsg += string.Format(GameDataDB.StrID(1171), GameDataDB.StrID(nMoneyID), Count);                    

        return strAskMsg;
    }

    /// <summary>
    /// 建立指令按鈕事件
    /// </summary>
    public virtual void OnCmdBtnClick()
    {
        //確認操作狀態
        switch( m_emTrainingOp)
        {
            // Null does nothing, and it also skips the cost prompt.
            case ENUM_PetTrainingOp.Null:
                {
                    return;
                }
            // Starting training asks no cost question; it only checks the daily training count.
            case ENUM_PetTrainingOp.StarTraining:
                {
                    CheckCanDoPetTraining();
                }
                return;
            // Claiming a step reward also skips the cost prompt and goes straight to the reward
            // checks.
            case ENUM_PetTrainingOp.GetStepReward:
                {
                    DoGetStepReward();
                }
                return;
      case ENUM_PetTrainingOp.RefindPath:
        {
          // When the daily count is zero, a path refresh is not offered. The box instead offers to
          // refresh the count, through CB_RefreshPetTrainingCount.
          if(Project1App.RoleSys().GetPetTrainingDayCount() == 0)
          {
            UI_OkCancelBox.Instance.SetOkCancelBox(GameDataDB.StrID(1186),
                                                    1187 , 
                                                    51 , 
                                                    CB_RefreshPetTrainingCount,
                                                    null);
            return;
          }
        }
        // A path refresh with a count left falls through to the same cost prompt as FinishRightNow
        // and UnlockPetSlot.
        break;
        }

        //取得詢問字串
        string strAskMsg = GetAskUserString(m_emTrainingOp ,m_emMoneyType , m_MoneyCount);

        //檢查成功否
        if(strAskMsg.Length == 0 )
        { 
            // An empty string means GetAskUserString refused and has already logged why, so no
            // dialog opens.
            return;
        }

        //設定詢問訊息
        UI_OkCancelBox.Instance.SetOkCancelBox(
                 strAskMsg,
                 50,
                 51,
                 CB_DoCommand,
                 null
                );
    }

    /// <summary>
    /// 回呼刷新一次
    /// </summary>
    /// <param name="btn"></param>
    void CB_RefreshPetTrainingCount(NGUIButton btn)
    {
      // Shared refresh entry point, reached from the RefindPath branch of OnCmdBtnClick.
      UI_PetTraining.Instance.DoRefreshPetTrainingDayCount();
    }

    /// <summary>
    /// 檢查是否能夠開始試煉任務
    /// </summary>
    void CheckCanDoPetTraining()
    {

      //檢查當前試煉次數
      if (Project1App.RoleSys().GetPetTrainingDayCount() == 0 )
      {
        // With no training count left, the box offers a refresh; otherwise training starts at
        // once, with no cost prompt.
        UI_OkCancelBox.Instance.SetOkCancelBox(GameDataDB.StrID(1178), 1176, 51, 
                  CB_DoRefreshPetTraining , 0);
        return;
      }

      DoCommand();
    }

    /// <param name="btn"></param>
    void CB_DoRefreshPetTraining(NGUIButton btn)
    {
      // Callback of the box opened by CheckCanDoPetTraining; it does the same as
      // CB_RefreshPetTrainingCount.
      UI_PetTraining.Instance.DoRefreshPetTrainingDayCount();
    }

    /// <summary>
    /// 回呼執行命令
    /// </summary>
    /// <param name="btn"></param>
    void CB_DoCommand(NGUIButton btn)
    {
        //根據消耗貨幣類型確認
        switch (m_emMoneyType)
        {
            // If the funds are short, the store check returns false and the command is not sent.
            case ENUM_MoneyType.NormalMoney:
                {
                    //一般貨幣相關檢查
                    if (
                        !Project1App.instance.StoreSys.CheckMoneyEnoughAndShowBuy(
                                                        m_MoneyCount,
                                                        string.Empty) )
                    {
                        return;
                    }
                }
                break;
            case ENUM_MoneyType.ItemMallMoney:
                {
                    //商城貨幣相關檢查
                    if (
                        !Project1App.instance.StoreSys.CheckItemMallMoneyEnoughAndShowBuy(
                                                        m_MoneyCount,
                                                        string.Empty))
                    {
                        return;
                    }
                }
                break;
        }

        // A money type outside the two cases skips the fund check and sends the command.
        DoCommand();
    }

    /// <summary>
    /// 作領取階層獎勵
    /// </summary>
    void DoGetStepReward()
    {
        //沒有試煉資訊
        if(this.m_PetTrainingInfo == null)
        {
            UnityEngine.Debug.LogWarning("沒有設定試煉資訊");
            return;
        }


        //計算取得數量
        int GetGiftCount = m_PetTrainingInfo.GiftBoxID + 1;

        //取得完畢
        if( GetGiftCount >= 4 )
        {
            // At 4 or above, the request is sent directly, without the reward-data or space checks
            // below.
            DoCommand();
            return;
        }

        //取得試煉獎勵資料
        S_PetTrainingReward_Tmp pPetTrainingRewardTmp = GameDataDB.PetTrainingRewardDB.GetData((int)m_PetTrainingInfo.Type);

        //沒有資料
        if (pPetTrainingRewardTmp == null)
        {
            UnityEngine.Debug.LogWarning("無法取得試煉類型[" + m_PetTrainingInfo.Type + "]的獎勵資訊");
            return;
        }

        //目標物編號
        int nTargetGiftBoxID = 0;
        // Only counts 1 to 3 map to a gift box; any other count logs and keeps ID 0 for the lookup
        // below.
        switch( GetGiftCount )
        {
            case 1:
                { nTargetGiftBoxID = pPetTrainingRewardTmp.GiftBox1; }
                break;
            case 2:
                { nTargetGiftBoxID = pPetTrainingRewardTmp.GiftBox2; }
                break;
            case 3:
                { nTargetGiftBoxID = pPetTrainingRewardTmp.GiftBox3; }
                break;
            default:
                {
                    UnityEngine.Debug.LogWarning("GiftCount[" + GetGiftCount + "]沒有對應的獎勵可以領取");
                }
                break;
        }

        //取得目標物樣版
        S_GiftBox_Tmp pGiftBoxTmp = GameDataDB.GiftBoxDB.GetData(nTargetGiftBoxID);

        // A gift box ID with no template (0 included) stops here, before anything is sent.
        if (pGiftBoxTmp == null)
        {
            UnityEngine.Debug.LogWarning("無法取得GiftBoxID[" + nTargetGiftBoxID + "]的樣版");
            return;
        }
            
        //保險箱空間是否足夠
        if (!pGiftBoxTmp.GiftBoxNeedSize_ForReward(1) )
        {
            return;
        }

        //作指令
        DoCommand();
    }

    /// <summary>
    /// 執行指令
    /// </summary>
    void DoCommand()
    {
        //啟動Wait
        UI_WaitRespone.Instance.Show();

        //根據動作執行
        switch (m_emTrainingOp)
        {
            case ENUM_PetTrainingOp.StarTraining:
                {
                    JsonSlot_Pet.PetTrainingBeing(m_SlotPos);
                }
                break;
            case ENUM_PetTrainingOp.RefindPath:
                {
                    JsonSlot_Pet.PetTrainingFindPath(m_SlotPos);
                }
                break;
            case ENUM_PetTrainingOp.GetStepReward:
                {
                    JsonSlot_Pet.GetPetTrainingStepReward(m_SlotPos);
                }
                break;
            case ENUM_PetTrainingOp.FinishRightNow:
                {
                    JsonSlot_Pet.PetTrainingFinishNow(m_SlotPos);
                }
                break;
            case ENUM_PetTrainingOp.UnlockPetSlot:
                {
                    JsonSlot_Pet.PetTrainingUnlockPetSlot(m_SlotPos);
                }
                break;
            default:
                // Null reaches here only if DoCommand is called with it. The wait indicator stays
                // shown, because no request is sent.
                UnityEngine.Debug.LogWarning("沒有針對[" + m_emTrainingOp + "]設定命令發出格式");
                break;
        }
    }
}
