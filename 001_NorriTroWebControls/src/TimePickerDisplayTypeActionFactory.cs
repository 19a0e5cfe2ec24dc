/*
 * Chooses the display strategy for a TimePicker from its DisplayType, creating one of four picker
 * classes bound to that control.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Security.Permissions;
using NorriTro.WebControls;


namespace NorriTro.WebControls
{
	internal class TimePickerDisplayTypeActionFactory {

		public static TimePickerDisplayTypeActionBase CreateInstance(TimePicker timePicker){
			switch (timePicker.DisplayType){
				case TimePickerDisplayType.MultipleDropDownList:
					return new MultipleDropDownTimePicker(timePicker);

				case TimePickerDisplayType.MultipleTextBox:
					return new MultipleTextBoxTimePicker(timePicker);

				case TimePickerDisplayType.SingleDropDownList:
					return new SingleDropDownTimePicker(timePicker);

				case TimePickerDisplayType.SingleTextBox:
					return new SingleTextBoxTimePicker(timePicker);
				}
			// A DisplayType value not matched by a case above produces null, so the caller
			// receives no strategy.
			return null;
			}
		
		}
	}
