using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

namespace NorriTro.WebControls
{
	/// <summary>
	/// This validator allows you to check the user's entry against a regular expression
	/// </summary>
	[
	DescriptionAttribute("Validates whether the value of an associated input control matches the pattern specified by a regular expression."),
	ToolboxDataAttribute("<{0}:RegularExpressionValidator runat=server ErrorMessage=\"RegularExpressionValidator\"></{0}:RegularExpressionValidator>")
	]
	public class RegularExpressionValidator : BaseValidator
	{
		#region Properties

		/// <summary>
		/// Gets or sets the regular expression that determines the pattern used to validate a field.
		/// </summary>
		[
		CategoryAttribute ("Behavior"),
		BindableAttribute(true),
		DescriptionAttribute("Gets or sets the regular expression that determines the pattern used to validate a field."),
		DefaultValueAttribute(""),
		EditorAttribute(typeof(System.Web.UI.Design.WebControls.RegexTypeEditor), typeof(UITypeEditor))
		]
		public string ValidationExpression
		{
			get
			{
				object obj = ViewState["ValidationExpression"];
				if (obj != null)
					return (string) obj;
				return String.Empty;
			}
			set
			{
				// The pattern is checked on assignment by matching it against an empty string. A
				// bad or null pattern becomes an ApplicationException prefixed with ClientID and
				// is not stored.
				try
				{
					Regex.IsMatch(String.Empty, value);
				}
				catch
				{
					throw new ApplicationException(ClientID + ": Invalid Regular Expression");
				}
				ViewState["ValidationExpression"] = value;
			}
		}

		#endregion


		#region Constructor

		/// <summary>
		/// Creates a new RegularExpressionValidator instance.
		/// </summary>
		[
		DescriptionAttribute("Creates a new RegularExpressionValidator instance.")
		]
		public RegularExpressionValidator()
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
					"BasicRegularExpressionValidatorEvaluateIsValid"
					);

				// An empty pattern is not rendered.
				if (ValidationExpression.Length > 0)
					writer.AddAttribute("validationexpression", ValidationExpression);
			}
		}

		/// <summary>
		/// Runs validation and returns a True value if validation succeeds.
		/// </summary>
		/// <returns>true if the value in an input control is valid; otherwise, false.</returns>
		protected override bool EvaluateIsValid()
		{
			bool	bIsValid;
			DateControlBase c = (DateControlBase) NamingContainer.FindControl(ControlToValidate);
			// The pattern applies to the formatted text, not the raw date.
			string controlValue = c.SelectedDateFormatted;
			// A blank value passes, so required checks are left to RequiredFieldValidator.
			if (controlValue == null || controlValue.Trim().Length == 0) 
				return true;	// Nothing to validate	

			try 
			{
				Match m = Regex.Match(controlValue, ValidationExpression);
				// Only the leftmost match is tested, and it must cover the whole text. \d+ on
				// "12/05" matches "12" of length 2, not 5, so it fails. Likewise a|ab on "ab"
				// fails.
				bIsValid = (m.Success && (m.Index == 0) && (m.Length == controlValue.Length));
			}
			catch
			{
				// An exception while matching counts as valid.
				bIsValid = true;
			}	
			return bIsValid;
		}
		#endregion
	}
}
