public class Jingle
{
	/// <summary>
	/// The sound effects that SoundManager.PlaySound takes, in the order of its clips.
	/// </summary>
	public enum Play
	{
		BLASTER_HIT,
		HEAL,
		PICKUP,
		ATTACK,
		PISTOL,
		SMG,
		SHOTGUN,
		RIFLE,
	}
}
