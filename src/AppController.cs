/// <summary>
/// Game-wide flags read by the menu scripts; nothing in the game sets them, so they stay false.
/// </summary>
public class AppController
{
	public static bool isDialogue;
	public static bool isMusic;
	public static bool isExitDialoge;
}
