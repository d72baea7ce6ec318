/// <summary>
/// Result of one finished level, carrying the level settings it was played with.
/// </summary>
public class LocalSettlementInfo
{
	public bool isWin = false;	

	public int getScore = 0;

	/// <summary>
	/// real time data recoder in game.
	/// </summary>
	public LocalGameLevelInfo localGameLevelInfo;
}
