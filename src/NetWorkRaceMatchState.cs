/// <summary>
/// Photon event codes of a duel, matched against EventData.Code. They are the letters that
/// PhotonRaceManager sends (RoomReliableSyncInfoIndex), so they stay below Photon's reserved codes.
/// Nothing sends the four codes without a letter of their own.
/// </summary>
public class NetWorkRaceMatchState
{
	public const byte CustomImage = (byte)'B';
	public const byte Rotation = (byte)'C';
	public const byte PlayerReadyForGame = (byte)'D';
	public const byte PointUpDown = (byte)'E';
	public const byte Fired = (byte)'F';
	public const byte FaceShow = (byte)'H';
	public const byte UseCustomWeapon = (byte)'I';
	public const byte StopFire = (byte)'M';
	public const byte UseCustomBullet = (byte)'N';
	public const byte CustomBullet = (byte)'O';
	public const byte CustomScope = (byte)'P';
	public const byte ItemIsUsed = (byte)'Q';
}
