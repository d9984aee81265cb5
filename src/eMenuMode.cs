/// <summary>
/// What the confirm box asks about (ConfirmGUI.ConfirmEnable).
/// </summary>
public enum eMenuMode
{
	RESTART = 0,
	RETURNMAINMENU = 1,
	QUIT = 2,
}
