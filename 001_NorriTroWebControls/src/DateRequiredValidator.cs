/*
 * Required-field validator for a date control. It is valid only when the target exists and holds a
 * date. It also passes the client-side check its target type, function name and initial value as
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
	/// Summary description for DateRequiredValidator.
	/// </summary>
	[
	ToolboxData("<{0}:DateRequiredValidator runat=\"server\" ErrorMessage=\"DateRequiredValidator\"></{0}:DateRequiredValidator>"),
	Description("Makes the associated date control a required field."),
	ToolboxBitmap(typeof(DateRequiredValidator), "Resources.DateRequiredValidator.bmp")
	]
	public class DateRequiredValidator : BaseValidator
	{
		#region Properties
		/// <summary>
		/// Kept in view state and sent to the client only as the initialvalue expando;
		/// EvaluateIsValid does not read it.
		/// </summary>
		[
		DefaultValue(""),
		Category("Behavior")
		]
		public string InitialValue
		{
			get
			{
				object oValue = ViewState["InitialValue"];
				if(oValue != null)
				{
					return (string)oValue;
				}
				return string.Empty;
			}
			set
			{
				ViewState["InitialValue"] = value;
			}
		}
        #endregion

		protected override void Page_PreRenderComplete(object sender, EventArgs e)
		{
			base.Page_PreRenderComplete(sender, e);

			Control BDP = NamingContainer.FindControl(this.ControlToValidate) as BDPControl;

			// bug: 608
			RegisterExpandoAttribute(this, this.ClientID, "controltype", BDP.GetType().ToString(), false);
			RegisterExpandoAttribute(this, this.ClientID, "evaluationfunction", "BasicDateRequiredValidatorEvaluateIsValid", false);
			RegisterExpandoAttribute(this, this.ClientID, "initialvalue", InitialValue, false);
		}

        /// <summary>
        /// A missing target, or a target whose IsNull is true, fails validation.
        /// </summary>
        protected override bool EvaluateIsValid()
		{
			DateControlBase dateControl = (DateControlBase)NamingContainer.FindControl(this.ControlToValidate);

			if( dateControl == null || dateControl.IsNull)
			{
				return false;
			}
			return true;
		}
	}
}
