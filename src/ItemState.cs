/// <summary>
/// Day states of a sign-in item, as SignInItem.ChangeCurrentState reads them.
/// </summary>
public enum ItemState
{
	Checked = 1,
	Tobe = 2,
	UnTobe = 3
}
