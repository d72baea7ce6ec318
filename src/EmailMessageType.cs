/// <summary>
/// Facebook gifts keep the default Gift; Message rows run their action after the reward.
/// </summary>
public enum EmailMessageType
{
	Gift = 0,
	Message = 1
}
