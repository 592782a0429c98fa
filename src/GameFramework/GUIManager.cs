/*
 * Singleton registry of named UI panels that controls their initialization, per-frame updates with
 * timing, visibility, mouse hit tests, locking and device back-button handling. AddGUI registers
 * panels by key. GetGUI and ShowGUI initialize a panel the first time it is asked for, and
 * Initialize does this for every panel still waiting. Initialize also sets the enable flag that
 * Update, ForceUpdate and ShowUpdatePerformance check first. Methods that stop at the first match,
 * such as DetecteMouseOnUI and OnDeviceReturnBtnPress, give priority to whichever panel the
 * dictionary enumerates first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameFramework
{
    /// <summary>
    /// MaxTime starts at -1 and MinTime at 9999999, so any non-negative reading below 9999999 ms is
    /// above the first and below the second.
    /// </summary>
    public class UIPerformance
    {
        public float UpdateCount = 0.0f;
        public float MaxTime = -1;
        public float MinTime = 9999999;
    }


    public class GUIManager
    {
        /// <summary>
        /// Both delegates fire only from DetecteMouseOnUI when it is called with TriggerEvent true.
        /// </summary>
        public delegate void MouseClickOnUI(IChildGUI TargetUI);
        public delegate void MouseClickNotOnUI();

        public MouseClickOnUI onMouseClickOnUI;                         //滑鼠按下在Gui上
        public MouseClickNotOnUI onMouseClickNotOnUI;                   //滑鼠按下不在Gui上
        private object OpenCannotShowUIParam = null;
        private OpenCannotShowUICallback onOpenCannotShowUI = null;
        private OpenCannotShowUICallback onOpenCannotShowUI_Now = null;

        private static GUIManager _instance;
        /// <summary>
        /// The private constructor means code outside can reach the manager only through instance.
        /// </summary>
        private GUIManager()
        {
        }

        public static GUIManager instance
        {
            get
            {
                // The one manager is created on the first read of instance and reused after that.
                if (_instance == null)
                {
                    _instance = new GUIManager();
                }
                return _instance;
            }
        }

        #region 管理方法

        /// <summary>
        /// Panels that are already initialized are skipped, so calling this again does not
        /// initialize them twice.
        /// </summary>
        public void Initialize()
        {

            foreach (IChildGUI gui in m_GuiList.Values)
            {
                if (!gui.IsInitialize())
                {
                    gui.Initialize();
                }
            }
            // m_Enable defaults to false, so Update, ForceUpdate and ShowUpdatePerformance do
            // nothing until this runs or SetEnable(true) is called.
            m_Enable = true;
        }

        public int GetGuiCount()
        {
            return m_GuiList.Count;
        }

        public void AddGUI(string guiName, IChildGUI gui)
        {
            // A null or empty name, or a null panel, is ignored without a warning.
            if (guiName == null || guiName.Length == 0 || gui == null)
            {
                return;
            }
            // On a duplicate key the first panel stays and the new one is not registered.
            if (m_GuiList.ContainsKey(guiName))
            {
                Debug.LogWarning("Has The same Key GUI in GUIList:" + guiName);
                return;
            }
            m_GuiList.Add(guiName, gui);

            // The key is copied into the panel so that GetGUI_ByUINameFunction can find it through
            // UIName().
            gui.SetUIName(guiName);
        }

        public void DestroyAll()
        {
            // Every panel is destroyed, including ones never initialized, and then the registry is
            // emptied.
            foreach (IChildGUI gui in m_GuiList.Values)
            {
                gui.Destroy();
            }
            m_GuiList.Clear();
        }
        public void DeleteGUI(string guiName)
        {
            if (guiName == null || guiName.Length == 0)
            {
                return;
            }
            if (m_GuiList.ContainsKey(guiName))
            {
                IChildGUI gui = m_GuiList[guiName];
                // The entry is removed before Destroy runs, so the panel is out of the registry
                // whatever Destroy does.
                m_GuiList.Remove(guiName);
                gui.Destroy();
            }
        }

        public void ReleaseUIOnChangeScene()
        {
            // The foreach casts each panel to NGUIChild, so every registered panel must be one or
            // an InvalidCastException is thrown.
            foreach (NGUIChild gui in m_GuiList.Values)
            {
                if (!gui.IsInitialize())
                {
                    continue;
                }

                if (gui.IsReleaseOnChangeScene())
                {
                    gui.ReleaseUI();
                }
            }
        }

        public void SetEnable(bool Value)
        {
            m_Enable = Value;
        }

        #endregion

        #region 管理GUI的Mouse On UI 深度讀取
        /// <summary>
        /// 滑鼠的活動是否在GUI上
        /// </summary>
        public bool DetecteMouseOnUI(bool TriggerEvent)
        {
            // Returns true at the first visible panel under the mouse and passes that panel to
            // onMouseClickOnUI. If no visible panel is hit, onMouseClickNotOnUI fires and the
            // result is false.
            foreach (IChildGUI gui in m_GuiList.Values)
            {
                if (!gui.IsVisible()) continue;

                if (gui.MouseOnUI())
                {
                    if (TriggerEvent)
                    {
                        if (onMouseClickOnUI != null)
                        {
                            onMouseClickOnUI(gui);
                        }
                    }
                    return true;
                }
            }
            if (TriggerEvent)
            {
                if (onMouseClickNotOnUI != null)
                {
                    onMouseClickNotOnUI();
                }
            }
            return false;
        }

        /// <summary>
        /// 滑鼠的活動是否在GUI上
        /// 說明:因為UI可以重疊,所以有可能同時顯示於UI上
        /// </summary>
        public List<IChildGUI> GetMouseOnUI()
        {
            // Unlike DetecteMouseOnUI, this collects every visible panel under the mouse, because
            // panels can overlap, and fires no events.
            List<IChildGUI> UIs = new List<IChildGUI>();
            foreach (IChildGUI gui in m_GuiList.Values)
            {
                if(!gui.IsVisible()) continue;
                if (gui.MouseOnUI())
                {
                    UIs.Add(gui);
                }
                
            }
            return UIs;
        }

        #endregion
        
        #region UI更新工作

        public void Update()
        {
            if (!m_Enable)
            {
                return;
            }

            float TestTime;
            foreach (IChildGUI gui in m_GuiList.Values)
            {
                if (gui.IsVisible())
                {
                    // Times each visible panel's Update in milliseconds: readings of 1.0005 s and
                    // then 1.0020 s record 1.5 ms.
                    TestTime = Time.realtimeSinceStartup;
                    gui.Update();
                    float performanceTime = (Time.realtimeSinceStartup - TestTime) * 1000;
                    gui.SetPerformanceInfo_Update(performanceTime);
                }
            }

        }


        public void ForceUpdate()
        {
            if (!m_Enable)
            {
                return;
            }

            float TestTime;
            foreach (IChildGUI gui in m_GuiList.Values)
            {
                // Hidden panels are updated here too, as long as they are initialized.
                if (gui.IsInitialize())
                {
                    TestTime = Time.realtimeSinceStartup;
                    gui.ForceUpdate();
                    float performanceTime = (Time.realtimeSinceStartup - TestTime) * 1000;
                    gui.SetPerformanceInfo_ForceUpdate(performanceTime);
                }
            }


        }      

        public void ShowUpdatePerformance()
        {
            if (!m_Enable)
            {
                return;
            }

            foreach (IChildGUI gui in m_GuiList.Values)
            {
                if (gui.IsInitialize())
                {
                    gui.ShowPerformanceInfo();
                }

            }
        }

        public void OnGUI()
        {
        }

        #endregion

        #region
        //更新整個場景
        public void RefreshRoot()
        {
            m_IsRefresh = true;
        }

        private bool m_IsRefresh;
        /// <summary>
        /// Both flags are false until they are set.
        /// </summary>
        private bool m_Enable;
        #endregion

        #region Gui鎖(不讓下面的Gui進行更新)
        /// <summary>
        /// 加入要檢查是否鎖上UI的Gui
        /// </summary>
        public void AddLockMoveGUI(IChildGUI gui)
        {
            if (gui != null)
            {
                // Null is ignored, but the same panel can be added more than once.
                m_LockMoveGui.Add(gui);
            }
        }

        /// <summary>
        /// 是否有鎖住UI的Gui
        /// </summary>
        public bool IsLockMoveGUI()
        {
            // Movement counts as locked while any of the registered lock panels is visible.
            foreach (IChildGUI gui in m_LockMoveGui)
            {
                if (gui.IsVisible())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 鎖住所有的GUI不給其餘的Gui進行Update
        /// </summary>
        public void LockGUI(bool isLock)
        {
            // Only visible panels receive the lock state; hidden ones keep whatever they were last
            // given.
            foreach (IChildGUI gui in m_GuiList.Values)
            {
                if (gui.IsVisible())
                {
                    gui.LockGUI(isLock);
                }
            }
        }
        #endregion

        #region Gui管理

        public IChildGUI GetGUI(string guiName)
        {
            if (guiName == null || guiName.Length == 0)
            {
                return null;
            }

            // Fetching a panel by key initializes it on first access.
            if (m_GuiList.ContainsKey(guiName))
            {
                IChildGUI gui = m_GuiList[guiName];
                if ( !gui.IsInitialize() )
                {
                    gui.Initialize();
                }
                return gui;
            }
            
            return null;
        }

        public List<IChildGUI> GetAllGUI()
        {
            // Returns a new list, so callers can change it without changing the registry.
            return new List<IChildGUI>(m_GuiList.Values);
        }

        public IChildGUI GetGUI_ByUINameFunction(string guiName)
        {
            if (guiName == null || guiName.Length == 0)
            {
                return null;
            }

            // Searches by the name each panel reports rather than by key, and returns the first
            // panel that matches.
            foreach(IChildGUI gui in m_GuiList.Values)
            {
                if(gui.UIName() == guiName)
                {
                    return gui;
                }

            }            
            
            return null;
        }

        public bool ShowGUI(string guiName)
        {
            if (guiName == null || guiName.Length == 0 )
            {
                return false;
            }

            if (m_GuiList.ContainsKey(guiName))
            {
                IChildGUI gui = m_GuiList[guiName];
                // Show always runs on an initialized panel, because it is initialized here first
                // if needed.
                if( !gui.IsInitialize() ) 
                {
                    gui.Initialize();
                }
                gui.Show();
                return true;
            }
            
            return false;
        }

        public void HideAllGUI()
        {
            foreach (IChildGUI gui in m_GuiList.Values)
            {
                // Panels never initialized are skipped rather than hidden.
                if (!gui.IsInitialize())
                {
                    continue;
                }
                gui.Hide();
            }            
        }

        public bool HideGUI (string guiName)
        {
            if (guiName == null || guiName.Length == 0 )
            {
                return false;
            }

            if (m_GuiList.ContainsKey(guiName))
            {
                IChildGUI gui = m_GuiList[guiName];
                // A panel that was never initialized is not hidden, and the call returns false.
                if( !gui.IsInitialize() ) 
                {
                    return false;
                }
                gui.Hide();
                return true;
            }
            
            return false;
        }

        #endregion 

        #region UI事件

        public void OnDeviceReturnBtnPress()
        {
            // Offers the back press to each initialized, visible panel in turn and stops at the
            // first one that returns true. Every panel must be an NGUIChild.
            foreach(NGUIChild gui in m_GuiList.Values)
            {
                if(!gui.IsInitialize() || !gui.IsVisible())
                {
                    continue;
                }
                
                if( gui.OnDeviceReturnBtnPress())
                {
                    break;
                }
            }
        }

        #endregion

        #region 純自動管理項目
        private int m_TotalOpenCount = 0;
        /// <summary>
        /// Keyed by the name given to AddGUI.
        /// </summary>
        private Dictionary<string, IChildGUI> m_GuiList = new Dictionary<string, IChildGUI>();      //所有GUI的容器
        private List<string> m_OpenUIList = new List<string>();                                     //開過的GUI
        private List<IChildGUI> m_LockMoveGui = new List<IChildGUI>();                              //需要Lock的GUI
        #endregion

        #region 遊戲流程
        private string m_UseTipUIName = string.Empty;
        #endregion 

    }
}
