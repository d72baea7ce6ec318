/// <summary>
/// Names are the icon names under Resources/Email/EmailItemIconSprites. Facebook gifts keep the
/// default FacebookGift.
/// </summary>
public enum EmailMessageContentType
{
	FacebookGift = 0,
	SignIn = 1,
	GiftBox = 2
}
