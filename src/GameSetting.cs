/// <summary>
/// Settings shared across scenes: the volumes that the menu loads and saves, and the run's tally
/// that the HUD shows.
/// </summary>
public static class GameSetting
{
		public static bool bSoundOff;
		public static float musVolume = 1;
		public static float sndVolume = 1;
		public static int curScore;
		public static int curCoin;
}
