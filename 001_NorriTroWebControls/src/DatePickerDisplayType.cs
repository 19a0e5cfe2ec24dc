/*
 * Which text, label, button, link or image parts a picker displays.
 */
namespace NorriTro.WebControls {
	public enum DatePickerDisplayType {
		TextBoxAndButton,
		TextBoxAndHyperLink,
		TextBoxAndImage,
		TextBox,
		LabelAndButton,
		LabelAndHyperLink,
		LabelAndImage,
		Label,
		Button,
		HyperLink,
		Image
	}
}
