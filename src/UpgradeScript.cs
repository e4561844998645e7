public static class UpgradeScript
{
	/// <summary>
	/// Values stored in GamePlayUIManager.WIN_STATUS, where 0 means running, 1 lost and 2 won.
	/// Paused is none of those, so an ad opened while paused does not pause again.
	/// </summary>
	public enum GAMEPLAY_STATUS
	{
		GAME_STARTED = 0,
		GAME_PAUSED = 3
	}
}
