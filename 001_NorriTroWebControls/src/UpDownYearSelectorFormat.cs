/*
 * Year selector up/down controls show either custom text or an image.
 */
namespace NorriTro.WebControls {
	public enum UpDownYearSelectorFormat {
		CustomText,
		Image,
	}
}
