/// <summary>
/// The sounds that SoundManager.PlayGUI takes, in the order of its clips. 0 is the click.
/// </summary>
public enum GUIsound
{
	CLICK,
	GAMEOVER,
	GAMECLEAR,
}
