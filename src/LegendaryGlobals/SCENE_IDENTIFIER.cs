namespace LegendaryGlobals
{
	/// <summary>
	/// The scenes ImmortalUIManager tells apart (ImmortalUIManager.ActiveScene).
	/// </summary>
	public enum SCENE_IDENTIFIER
	{
		MAIN_MENU_SCENE = 0,
		BATTLE_SCENE = 1
	}
}
