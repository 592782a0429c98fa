/*
 * Base screen with the same flow as UI_IPackagebase, but driving the shared UI_PackageBaseNew
 * instance. A subclass fills m_PackageBaseParam. Show initializes this object and the instance
 * when needed, applies the parameters, then shows the instance. The fade and title methods run
 * Initialize first so m_PackageBase is set before they forward. m_bReturnFromItemMoreInfo lets one
 * ResetCheckBox call keep slot checks.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

public class UI_IPackagebaseNew : NGUIChild {
		protected UI_PackageBaseNew   m_PackageBase;
		protected UIPackageBaseParam m_PackageBaseParam;
		protected bool m_bReturnFromItemMoreInfo;
		private bool  m_bInit = false;

		public UI_IPackagebaseNew( string UIPrefabName ) : base( UIPrefabName ) {}

		public override void Initialize() {
			m_bInit = true;
						
			// Setting this field is what the IsInitialize checks in the forwarding methods ensure
			// before they call into it.
			m_PackageBase          = UI_PackageBaseNew.Instance;
		}
		
		public override void ReleaseUI() {	// and call destroy if want to release asset~~
			m_PackageBase.ReleaseUI();
			// After release, the next Show or fade setter re-runs Initialize and fetches the
			// instance again.
			m_bInit = false;
			base.ReleaseUI();
		}
		
		public override bool IsInitialize() {
			return m_bInit;
		}

		public override void Show() 
		{
			// Check Initialize
			if( IsInitialize() == false ) 
			    Initialize();
			
			m_bActive = true;
			
			// Check UI_PackageBase Initializ
			if( m_PackageBase.IsInitialize() == false )
				m_PackageBase.Initialize();
			// Set Package Func by param
			m_PackageBase.SetPackageFuncByParam( m_PackageBaseParam );
			m_PackageBase.Show();
		}

		public override void Hide() {
			// m_PackageBase is unset until Initialize, so hiding before that is a no-op.
			if( IsInitialize() == false )
				return;
			
			m_bActive = false;
			m_PackageBase.Hide();
		}
		
		public override bool OnDeviceReturnBtnPress()
		{
			return m_PackageBase.OnDeviceReturnBtnPress();
		}
		
		// Set FadeInType
		public override void SetFadeInType( ENUM_UIFadeType emFadeInType )
		{
			if( IsInitialize() == false )
				Initialize();
			
			m_PackageBase.SetFadeInType( emFadeInType );
		}
		
		public override void SetFadeInType_NextPage()
		{
			if( IsInitialize() == false )
				Initialize();
			
			// Next-page fades enter RightToLeft, and SetFadeInType_PrevPage uses LeftToRight.
			m_PackageBase.SetFadeInType( ENUM_UIFadeType.RightToLeft );
		}
		
		public override void SetFadeInType_PrevPage()
		{
			if( IsInitialize() == false )
				Initialize();
			
			m_PackageBase.SetFadeInType( ENUM_UIFadeType.LeftToRight );
		}
		
		/// <summary>
		/// 重畫表頭
		/// </summary>
		public void Refresh_TitleBar()
		{
			if( IsInitialize() == false )
				Initialize();
			
			m_PackageBase.Refresh_TitleBar();
		}
		
		public void SetReturnFromItemMoreInfo()
		{
			// ResetCheckBox consumes and clears this flag.
			m_bReturnFromItemMoreInfo=true;
		}

		public void ResetCheckBox()
		{
			if (!m_PackageBaseParam.bPackageSlotShowCheckBox)
				return;

			// Example: returning from item details and then resetting keeps the checks, while a
			// later reset without that return clears them with an empty list.
			if (!m_bReturnFromItemMoreInfo)
			{
				m_PackageBase.SetSlotChecked(new List<int>());
			}

			// Reset in both branches, so the kept checks survive only one reset.
			m_bReturnFromItemMoreInfo=false;
		}
}
