/*
 * The two sides, Left and Right, where a button can sit.
 */
namespace NorriTro.WebControls {
	public enum ButtonPosition {
		Left,
		Right
	}
}
