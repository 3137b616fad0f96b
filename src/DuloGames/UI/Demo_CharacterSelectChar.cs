/*
 * Clickable character in the select scene: a mouse press reports this object to the select manager
 * singleton once character info is assigned.
 */
using UnityEngine;

using UnityEngine.EventSystems;

namespace DuloGames.UI
{
	public class Demo_CharacterSelectChar : MonoBehaviour {
		
		private Demo_CharacterInfo m_Info = null;
		private int m_Index;
		
		public Demo_CharacterInfo info {
			
			get {
				return this.m_Info;
			}
			
			set {
				this.m_Info = value;
			}
			
		}
		
		public int index {
			
			get {
				return this.m_Index;
			}
			
			set {
				this.m_Index = value;
			}
			
		}

		private void OnMouseDown ()
		{
			if (this.m_Info == null)
				return;

			// Presses over a UI element are ignored so clicks on overlaid panels don't also select
			// the character behind them.
			if (EventSystem.current.IsPointerOverGameObject())
				return;

			// Tell the manager we selected this character
			if (Demo_CharacterSelectMgr.instance != null)
				Demo_CharacterSelectMgr.instance.SelectCharacter (this);
		}
	}
}
