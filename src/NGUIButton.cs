/*
 * Wraps an NGUI UIButton so callers can change its image, text, colour and alpha, and so they get
 * click, double-click and press callbacks. Init must run first. It caches the direct child widgets
 * named Background, Label, OnSelected and OnSelectedLab, and it hides the two selected ones. The
 * selected flag decides which widget of each pair is shown and which one Text and SetSpriteName
 * write to. Each event handler first checks a lock flag shared by all instances, which a button
 * can be set to ignore, and then passes the element's user data to the matching callback.
 */
using UnityEngine;

//單純的按鈕
public class NGUIButton : NGUIElement
{
	
	private UIButton		    m_pButton;
	
    // 背景圖片
	private UISprite			m_pBackground;

    
    //按鈕上的文字內容
	private UILabel			    m_pLabel;

    //按鈕按下後的樣式
    private UISprite m_pOnSelectedSprite;
    private UILabel m_pOnSelectedLab;
	/// <summary>
	/// True while the OnSelected pair is the one shown; only OnSelected(bool) changes it, and that
	/// method keeps the widgets' visibility in step.
	/// </summary>
	private bool m_OnSelected = false;
	/// <summary>
	/// Empty or null means no sound; OnClick skips playback in both cases.
	/// </summary>
	private string m_ClickSound = string.Empty;			//播放的聲音名字

    public NGUIEventCallBack OnClickCallBack;			//按下按鈕後
    public NGUIEventCallBack OnDoubleClickCallBack;		//雙擊按鈕時
    public NGUIEventCallBack OnPressDownCallBack;		//按下去的那一刻
    public NGUIEventCallBack OnPressUpCallBack;			//按鈕鬆開的那一瞬間
	
	//所有按鍵都會判斷此變數,如果其中一個按鍵被點下後此按鍵會為true,其他的部分非特製按鍵也會判斷成true
	//不建議使用,因為如果同時按了兩個按鍵會造成異常
	private static bool m_bLockButton = false;
	/// <summary>
	/// Set per instance by SetIgnoreLock; when true, this button's handlers run even while the
	/// shared lock is on.
	/// </summary>
	private bool m_bIgnoreLockButton = false;

	
	public NGUIButton() :base()
	{
		m_pButton = null;
		m_pBackground = null;
		m_pLabel = null;
		m_pOnSelectedSprite = null;
		m_pOnSelectedLab = null ;

		OnClickCallBack = null;
		OnDoubleClickCallBack = null;
		OnPressDownCallBack = null;
		OnPressUpCallBack = null;
	}
	
	/// <summary>
	/// 尋找此物件下特定類型的元件
	/// </summary>
	/// <param name="pGameObject"></param>
	/// <returns></returns>
	public override bool Init(GameObject pGameObject)
    {
        base.Init(pGameObject);

		
        // Init fails when the object itself has no UIButton; base.Init has already run by then,
        // and no child widget is looked up.
        m_pButton = pGameObject.GetComponent<UIButton>();
        if (m_pButton == null)
        {
            Debug.LogWarning("NGUIButton.Init : 無法取得UIButton");
            return false;
        }
		
		
        // The array also holds the button's own transform. With the default arguments it holds
        // only active objects, so an inactive child with a widget name is not found.
        Transform[] ChildCompoment = m_pButton.gameObject.GetComponentsInChildren<Transform>();
		
		// The test below keeps only direct children, plus the button object itself when it has no
		// parent; if two direct children share a name, the later one in the array wins.
		foreach (Transform ChildObj in ChildCompoment)
		{
			// 此元件下的所有物件與底下的子物件
			if (ChildObj.gameObject.transform.parent != null 
				&& ChildObj.gameObject.transform.parent.transform != m_pButton.gameObject.transform)
				continue;
			
			//確認是那些元件
			if (ChildObj.name == "Background")
			{
				//背景圖片(一般狀態)
				m_pBackground = ChildObj.gameObject.GetComponent<UISprite>();
			}
			
			if (ChildObj.name == "Label")
			{
				//按鈕上的文字(一般狀態)
				m_pLabel = ChildObj.gameObject.GetComponent<UILabel>();
			}

            if (ChildObj.name == "OnSelected")
            {
                //按下去時的按鈕背景
                m_pOnSelectedSprite = ChildObj.gameObject.GetComponent<UISprite>();
            }

            if (ChildObj.name == "OnSelectedLab")
            {
                //按鈕上的文字(按下時)
                m_pOnSelectedLab = ChildObj.gameObject.GetComponent<UILabel>();
            }
		}
		
		
		//初始化設定
		if (m_pOnSelectedSprite != null)
			NGUITools.SetActive(m_pOnSelectedSprite.gameObject, false);
		
		if (m_pOnSelectedLab != null)
			NGUITools.SetActive(m_pOnSelectedLab.gameObject, false);
		
		// The selected widgets are now hidden, matching m_OnSelected being false; any widget that
		// was not found stays null.
		return true;
	}
	
    /// <summary>
    /// 改變按鈕上的字串(依據目前Selected狀態)
    /// </summary>
	public string Text
	{
		get
		{
			// The getter always reads the normal label, even while the selected label is the one
			// shown.
			if (m_pLabel == null)
				return string.Empty;

			return m_pLabel.text;
		}
		set
		{
			//設定按鈕文字
			if (m_pLabel == null)
				return;
			
			// Writes go to the selected label while selected, if it exists, and otherwise to the
			// normal label; without a normal label the setter returns before choosing.
			UILabel TargetLab = m_pLabel;
			if (m_OnSelected && m_pOnSelectedLab != null)
				TargetLab = m_pOnSelectedLab;
			
			//如果要顯示的文字是空的那就設定為空字串
			if ( string.IsNullOrEmpty(value) )
			{
				//確認是否要進行修改動作
				if (string.IsNullOrEmpty(TargetLab.text) == false)
					TargetLab.text = string.Empty;
			}
			else if (TargetLab.text != value)
			{
				// Text is assigned only when it differs: setting "OK" on a label already showing
				// "OK" does nothing, and null or "" on an empty label leaves it untouched.
				TargetLab.text = value;
			}
		}
	}

    /// <summary>
    /// 改變背景圖片(依據目前Select的狀態)
    /// </summary>
	public void SetSpriteName(string SpriteName)
	{
		//設定圖檔
		UISprite BackGroundSprite = m_pBackground;
		// Same choice as Text: the selected sprite when selected and present, otherwise
		// Background, which must have been found for this call to succeed.
		if (m_OnSelected && m_pOnSelectedSprite != null)
			BackGroundSprite = m_pOnSelectedSprite;
		
		//設定元件所顯示的貼圖名字
		BackGroundSprite.spriteName = SpriteName;
	}

    public void SetMainSpriteName(string SpriteName)
    {
        SetSpriteName(SpriteName);
        // Besides the sprite now shown, the name becomes UIButton's normal and disabled sprite, so
        // those states refer to the same image.
        m_pButton.normalSprite = SpriteName;
        m_pButton.disabledSprite = SpriteName;
    }


    public void SetMainLabDefaultText(string DefaultText)
    {
        // Writes the normal label directly, whatever the selected state; needs the Label child to
        // exist.
        m_pLabel.text = DefaultText;
    }

    public void SetOnSelectedLabDefaultText(string DefaultText)
    {
        m_pOnSelectedLab.text = DefaultText;
    }

	/// <summary>
	/// 改變按鈕的文字顏色
	/// </summary>
	/// <param name="newColor"></param>
    public void SetUILabelColor(Color newColor)
    {
        // The normal label is required here; the selected one is optional.
        m_pLabel.color = newColor;

        if (m_pOnSelectedLab != null)
            m_pOnSelectedLab.color = newColor;
    }

	/// <summary>
	/// 設定原始像素大小
	/// </summary>
    public void MakePixelPerfect()
    {
        if (m_pBackground != null)
            m_pBackground.MakePixelPerfect();

        if (m_pOnSelectedSprite != null)
            m_pOnSelectedSprite.MakePixelPerfect();
    }

	/// <summary>
	/// 取得目前按鈕背景的名字
	/// </summary>
	/// <returns></returns>
    public string GetSpriteName()
    {
        UISprite BackGroundSprite = m_pBackground;
        if (m_OnSelected && m_pOnSelectedSprite != null)
            BackGroundSprite = m_pOnSelectedSprite;

        return BackGroundSprite.spriteName;
    }


	/// <summary>
	/// 設定按鈕點下去後會播放的聲音名字
	/// </summary>
	/// <param name="SoundName"></param>
	public void SetClickSound(string SoundName)
	{
		m_ClickSound = SoundName;
	}


	public NGUILabel GetLabel()
	{
		if (m_pLabel == null)
			return null;

		// A Label nested under the label object (the title bar's buttons) holds the text; else the
		// label object itself does.
		GameObject pTextObj = GameFramework.NGUICustomTools.GetGameObject(m_pLabel.gameObject, "Label", false);
		return GameFramework.NGUICustomTools.GetChild<NGUILabel>(
			pTextObj != null ? pTextObj : m_pLabel.gameObject);
	}

    
    /// <summary>
    /// 取得按鈕是否為Selected狀態
    /// </summary>
    /// <returns></returns>
	public bool OnSelected()
	{
			return m_OnSelected;
	}
    /// <summary>
    /// 設定按鈕Select狀態(true會修改按鈕背景與文字)
    /// </summary>
	public void OnSelected(bool bValue)
    {
        // A call with the current value returns early, so widgets are toggled only on a real
        // change.
        if (m_OnSelected == bValue)
            return;

        m_OnSelected = bValue;
        if (m_OnSelected)
        {
            // The normal background is hidden only when a selected sprite exists to replace it, so
            // a button without one keeps its background and only records the flag; the label pair
            // follows the same rule.
            if (m_pBackground)
            {
                //不用設定背景,否則會造成按下前與按下後都會有兩個Sprite
                if( m_pOnSelectedSprite != null )
                    NGUITools.SetActive(m_pBackground.gameObject, false);
            }

            if (m_pLabel)
            {
                if( m_pOnSelectedLab != null )
                    NGUITools.SetActive(m_pLabel.gameObject, false);
            }

            if (m_pOnSelectedSprite)
            {
                NGUITools.SetActive(m_pOnSelectedSprite.gameObject, true);
            }

            if (m_pOnSelectedLab)
            {
                NGUITools.SetActive(m_pOnSelectedLab.gameObject, true);
            }
        }
        else
        {
            // Mirror of the branch above: normal widgets are shown again only when a selected
            // counterpart exists, which is the only case in which they were hidden.
            if (m_pBackground)
            {
                //不用設定背景,否則會造成按下前與按下後都會有兩個Sprite
                if (m_pOnSelectedSprite != null)
                    NGUITools.SetActive(m_pBackground.gameObject, true);
            }

            if (m_pLabel)
            {
                if (m_pOnSelectedLab != null)
                    NGUITools.SetActive(m_pLabel.gameObject, true);
            }

            if (m_pOnSelectedSprite)
            {
                NGUITools.SetActive(m_pOnSelectedSprite.gameObject, false);
            }

            if (m_pOnSelectedLab)
            {
                NGUITools.SetActive(m_pOnSelectedLab.gameObject, false);
            }
        }

    }

    /// <summary>
    /// 設定所有材質的Alpha值，fValue為1.0代表不透明
    /// </summary>
    /// <param name="fValue"></param>
    public void SetAlpha(float fValue)
    {
        // The value goes to every widget that was found, so the selected pair already has the same
        // alpha when it is swapped in.
        if (m_pBackground != null)
        {
            m_pBackground.alpha = fValue;
        }

        if (m_pOnSelectedSprite != null)
        {
            m_pOnSelectedSprite.alpha = fValue;
        }

        if (m_pLabel != null)
        {
            m_pLabel.alpha = fValue;
        }

        if (m_pOnSelectedLab != null)
        {
            m_pOnSelectedLab.alpha = fValue;
        }
    }

    public void SetImageColor(Color theColor)
    {
        if (m_pBackground != null)
            m_pBackground.color = theColor;

        if (m_pOnSelectedSprite != null)
            m_pOnSelectedSprite.color = theColor;
    }

	/// <summary>
	/// 設定預設顏色
	/// </summary>
	/// <param name="theColor"></param>
    public void SetDefaultColor(Color theColor)
    {
        m_pButton.defaultColor = theColor;
    }



	/// <summary>
	/// 設定是否要全面鎖定所有按鈕
	/// </summary>
	/// <param name="bValue"></param>
	public static void SetLockButton(bool bValue)
	{
		// Static, so one call affects every NGUIButton at once.
		m_bLockButton = bValue;
	}

	/// <summary>
	/// 此按鈕為不受全面鎖定影響之物件,此設定如果True會成為無限制按鈕
	/// </summary>
	/// <param name="bValue"></param>
	public void SetIgnoreLock(bool bValue)
	{
		m_bIgnoreLockButton = bValue;
	}


    public void SetEnabled(bool bValue)
    {
        m_pButton.isEnabled = bValue;
    }



	private void OnClick()
	{
		// While the shared lock is on, only buttons set to ignore it react; the sound below is
		// skipped as well.
		if (m_bLockButton && !m_bIgnoreLockButton)
			return;
			
		// The callback runs before the click sound starts, and the sound plays even when no
		// callback is set.
		if (OnClickCallBack != null)
			OnClickCallBack(this, m_UserData);

		//播放聲音
		if (m_ClickSound != null && m_ClickSound.Length > 0 )
		{
			//播放聲音
			SoundEffect.PlaySoundEffect(m_ClickSound, 0.0f);
		}
	}
	
	private void OnDoubleClick()
	{
		if (m_bLockButton && !m_bIgnoreLockButton)
			return;
			
		if (OnDoubleClickCallBack != null)
			OnDoubleClickCallBack(this, m_UserData);
	}
	
	/// <summary>
	/// obj must hold a bool, true at the moment of pressing and false on release; any other type
	/// makes the cast throw.
	/// </summary>
	private void OnPress(object obj)
	{
		if (m_bLockButton && !m_bIgnoreLockButton)
			return;
			
		//按下
		bool bValue = (bool)obj;
		if (bValue && OnPressDownCallBack != null)
				OnPressDownCallBack(this, m_UserData);
		
		//放開
		if (!bValue && OnPressUpCallBack != null)
			OnPressUpCallBack(this, m_UserData);
	}
}
