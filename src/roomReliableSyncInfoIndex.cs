/// <summary>
/// Gives thirteen distinct char constants, A through M, that label kinds of room sync data; two
/// kinds sharing a letter could not be told apart.
/// </summary>
public class RoomReliableSyncInfoIndex
{
	public const char sendInfoIndex				= 'A';
	public const char netWorkPlayerImgUrl 		= 'B';
	public const char networkPlayerSyncRotateion= 'C';
	public const char isStartGame				= 'D';
	public const char isPointDown				= 'E';
	public const char isFired 					= 'F';
	public const char ringVector				= 'G';
	public const char faseShow					= 'H';
	public const char equipInfo					= 'I';
	public const char localCountry				= 'J';
	public const char isOverGame				= 'K';
	public const char windPower					= 'L';
	public const char playerNotFire				= 'M';

}
