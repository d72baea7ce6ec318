namespace Sniper.UI.Menus {
	/// <summary>
	/// How Gradient combines its colour with a vertex colour; Override replaces it.
	/// </summary>
	public enum Blend {
		Override = 0,
		Add = 1,
		Multiply = 2
	}
}
