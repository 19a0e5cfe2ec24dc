/*
 * Time picker layouts: one or several text boxes or drop-down lists.
 */
namespace NorriTro.WebControls {
	public enum TimePickerDisplayType {
		MultipleTextBox,
		SingleTextBox,
		MultipleDropDownList,
		SingleDropDownList
	}
}
