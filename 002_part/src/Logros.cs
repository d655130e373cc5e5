using System.Collections.Generic;

/// <summary>
/// The game's achievements: its own achievement codes mapped to Play Games ids, empty until the
/// game fills it.
/// </summary>
public class Logros
{
	public static Dictionary<string, string> achievements_android = new Dictionary<string, string>();
}
