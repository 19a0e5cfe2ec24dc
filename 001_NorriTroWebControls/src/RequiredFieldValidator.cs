using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NorriTro.WebControls
{
	/// <summary>
	/// Checks whether a date control has a value.
	/// </summary>
	[
	ToolboxDataAttribute("<{0}:RequiredFieldValidator runat=server ErrorMessage=\"RequiredFieldValidator\"></{0}:RequiredFieldValidator>")
	]
	public class RequiredFieldValidator : BaseValidator
	{
		#region Properties

		///<summary>
		/// Gets or sets the initial value of an input control.
		///</summary>
		[
		DefaultValueAttribute(""),
		CategoryAttribute("Behavior")
		]
		public string InitialValue
		{
			get
			{
				object obj = ViewState["InitialValue"];
				if (obj != null)
					return (string) obj;
				return String.Empty;
			}
			set
			{
				ViewState["InitialValue"] = value;
			}
		}
		#endregion

		#region Constructor

		/// <summary>
		/// Creates a new RequiredFieldValidator instance.
		/// </summary>
		public RequiredFieldValidator()
		{
		}
		#endregion

		#region protected methods

		/// <summary>
		/// Adds attributes to the specified validation control.
		/// </summary>
		/// <param name="writer">The associated HtmlTextWriter.</param>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			base.AddAttributesToRender(writer);
			if (RenderUplevel)
			{
				writer.AddAttribute(
					"controltype",
					NamingContainer.FindControl(ControlToValidate).GetType().ToString()
					);
				writer.AddAttribute(
					"evaluationfunction",
					"BasicRequiredFieldValidatorEvaluateIsValid"
					);
				// InitialValue is rendered for the client only, and the server check ignores it.
				writer.AddAttribute("initialvalue", InitialValue);
			}
		}

		/// <summary>
		/// Returns a value indicating whether the value of the associated input control is valid.
		/// </summary>
		/// <returns>true if the validation succeeds; otherwise, false.</returns>
		protected override bool EvaluateIsValid()
		{
			// The cast throws if the found control is not a DateControlBase.
			DateControlBase c = (DateControlBase) NamingContainer.FindControl(ControlToValidate);
			// Unlike the other validators here, a missing control makes validation fail.
			if(c == null)
				return false;
			if(c.IsNull)
				return false;
			return true;
		}

		#endregion
	}

}
