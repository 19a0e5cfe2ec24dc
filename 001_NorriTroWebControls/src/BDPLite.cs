using System.ComponentModel;
using System.Web.UI;

namespace NorriTro.WebControls
{
	/// <summary>
	/// Light date picker: a text box and an image that opens the month calendar, set up by its ID and DateFormat alone.
	/// </summary>
	[Designer(typeof(BDPLiteDesigner))]
	[Description("Light date picker: a text box and an image that opens the month calendar.")]
	[ToolboxData("<{0}:BDPLite runat=\"server\"></{0}:BDPLite>")]
	public class BDPLite : BasicDatePicker
	{
	}
}
