/// <summary>
/// Holds the name and country of one computer-controlled player.
/// </summary>
public class ComputerPlayerInfo
{
	public string playerName;

	public string country;
}
