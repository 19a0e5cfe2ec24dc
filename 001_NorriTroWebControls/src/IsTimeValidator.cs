/*
 * Validator that passes only when the target TimePicker reports that its posted value formed a
 * valid time. It also sends the client the target's type name and its evaluation function as
 * expandos.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NorriTro.WebControls
{
	/// <summary>
	/// Summary description for IsTimeValidator.
	/// </summary>
	[
	ToolboxData("<{0}:IsTimeValidator runat=\"server\" ErrorMessage=\"IsTimeValidator\"></{0}:IsTimeValidator>"),
	Description("Determines if the value supplied can be converted into a valid DateTime object."),
	ToolboxBitmap(typeof(IsTimeValidator), "Resources.IsTimeValidator.bmp")
	]
	public class IsTimeValidator : BaseValidator
	{
		protected override void Page_PreRenderComplete(object sender, EventArgs e)
		{
			base.Page_PreRenderComplete(sender, e);

			Control BDP = NamingContainer.FindControl(this.ControlToValidate) as BDPControl;

			// bug: 608
			RegisterExpandoAttribute(this, this.ClientID, "controltype", BDP.GetType().ToString(), false);
			RegisterExpandoAttribute(this, this.ClientID, "evaluationfunction", "BasicIsTimeValidatorEvaluateIsValid", false);
		}

		protected override bool EvaluateIsValid()
		{
			TimePicker TP = (TimePicker)NamingContainer.FindControl(ControlToValidate);
			if(TP == null)
			{
				return false;
			}
			// The picker's IsTime flag, set while parsing post data, decides the result rather
			// than SelectedTime; a missing target fails.
			return TP.IsTime;
		}

	}
}
