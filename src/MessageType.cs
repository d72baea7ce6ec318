/// <summary>
/// First byte of a Google Play Games real-time message; the letters are the ones RaceManager
/// switches on (the same as the Photon codes).
/// </summary>
public enum MessageType
{
	UserIamgeUrl = 'B',
	Rotation = 'C',
	ReadyFroGame = 'D',
	IsPointDown = 'E',
	IsFirePoint = 'F',
	ShowFace = 'H',
	WeaponInfo = 'I'
}
