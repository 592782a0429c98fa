/*
 * Base screen that drives the shared UI_PackageBase instance: a subclass fills m_PackageBaseParam,
 * then Show initializes this object and the instance if needed, applies the parameters and shows
 * it. Most other methods first make sure Initialize has run, which is what sets m_PackageBase,
 * then forward to it. ResetCheckBox reads m_bReturnFromItemMoreInfo as a one-shot flag.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

public class UI_IPackagebase : NGUIChild {
		protected UI_PackageBase   m_PackageBase;
		protected UIPackageBaseParam m_PackageBaseParam;
		protected bool m_bReturnFromItemMoreInfo;
		private bool  m_bInit = false;

		public UI_IPackagebase( string UIPrefabName ) : base( UIPrefabName ) {}

		public override void Initialize() {
			m_bInit = true;
						
			// The forwarding methods that check IsInitialize call Initialize first so this field
			// is set before they use it.
			m_PackageBase          = UI_PackageBase.Instance;
		}
		
		public override void ReleaseUI() {	// and call destroy if want to release asset~~
			m_PackageBase.ReleaseUI();
			// With the flag cleared, the next Show or fade setter runs Initialize again and
			// fetches the instance again.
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
			// Before Initialize m_PackageBase is unset, so Hide does nothing.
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
			
			// Next-page fades use RightToLeft, and SetFadeInType_PrevPage uses the opposite
			// direction.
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
			// Stays set until the next ResetCheckBox call consumes it.
			m_bReturnFromItemMoreInfo=true;
		}

		public void ResetCheckBox()
		{
			if (!m_PackageBaseParam.bPackageSlotShowCheckBox)
				return;

			// Example: with checkboxes enabled, the first reset after returning from item details
			// keeps the current checks, and any other reset clears them by passing an empty list.
			if (!m_bReturnFromItemMoreInfo)
			{
				m_PackageBase.SetSlotChecked(new List<int>());
			}

			// Cleared in both branches so the preserved checks apply only to that first reset.
			m_bReturnFromItemMoreInfo=false;
		}
}
