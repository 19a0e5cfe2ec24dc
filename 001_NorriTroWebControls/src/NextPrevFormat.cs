/*
 * Next and previous link formats: custom text, short or full month, image.
 */
namespace NorriTro.WebControls {
	public enum NextPrevFormat {
		CustomText,
		ShortMonth,
		FullMonth,
		Image
	}
}
