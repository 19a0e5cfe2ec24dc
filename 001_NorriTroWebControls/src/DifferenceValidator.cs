using System;
using System.ComponentModel;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NorriTro.WebControls
{
	/// <summary>
	/// Compares the difference between the values entered by the user into two date control.
	/// </summary>
	[
	DescriptionAttribute("Validates the difference between two date control or a date control and a System.DateTime constant value. "),
	ToolboxDataAttribute("<{0}:DifferenceValidator runat=server ErrorMessage=\"DifferenceValidator\"></{0}:DifferenceValidator>")
	]
	public class DifferenceValidator : BaseCompareValidator
	{

		#region Properties

		/// <summary>
		/// Gets or sets the date control to compare with the date control being validated.
		/// </summary>
		[
		CategoryAttribute("Behavior"),
		DefaultValueAttribute(""),
		TypeConverterAttribute(typeof(BasicDatePickerConverter)),
		DescriptionAttribute("Gets or sets the date control to compare with the date control being validated.")
		]
		public string ControlToCompare
		{
			get
			{
				object obj = ViewState["ControlToCompare"];
				if (obj != null)
					return (string) obj;
				return String.Empty;
			}
			set
			{
				ViewState["ControlToCompare"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the comparison operation to perform.
		/// </summary>
		[
		CategoryAttribute("Behavior"),
		DefaultValueAttribute(ValidationCompareOperator.Equal),
		DescriptionAttribute("Gets or sets the comparison operation to perform.")
		]
		public ValidationCompareOperator Operator
		{
			get
			{
				object obj = ViewState["Operator"];
				if (obj != null)
					return (ValidationCompareOperator) obj;
				return ValidationCompareOperator.Equal;
			}
			set
			{
				if (value < ValidationCompareOperator.Equal ||
					ValidationCompareOperator.DataTypeCheck < value)
				{
					throw new ArgumentOutOfRangeException("value");
				}
				ViewState["Operator"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the value to compare with the value entered in
		/// the control being validated.
		/// </summary>
		[
		CategoryAttribute("Behavior"),
		DefaultValueAttribute(0)
		]
		public int Difference
		{
			get
			{
				object obj = ViewState["Difference"];
				if (obj != null)
					return (int) obj;
				return 0;
			}
			set
			{
				ViewState["Difference"] = value;
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Creates a new instance of the DifferenceValidator object.
		/// </summary>
		[
		DescriptionAttribute("Creates a new instance of the DifferenceValidator object.")
		]
		public DifferenceValidator()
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
			// Type is Integer because a day count is compared, not the dates themselves.
			Type = ValidationDataType.Integer;

			base.AddAttributesToRender(writer);

			if (RenderUplevel)
			{
				writer.AddAttribute(
					"controltype",
					NamingContainer.FindControl(ControlToValidate).GetType().ToString()
					);
				writer.AddAttribute(
					"evaluationfunction",
					"BasicDifferenceValidatorEvaluateIsValid");

				if (ControlToCompare.Length > 0)
				{
					writer.AddAttribute(
						"controltocomparetype",
						NamingContainer.FindControl(ControlToCompare).GetType().ToString()
						);
					writer.AddAttribute("controltocompare", 
						GetControlRenderID(ControlToCompare)
						);
					writer.AddAttribute("controlhookup",
						GetControlRenderID(ControlToCompare)
						);
				}
				// The difference is always written, even when it is 0.
				writer.AddAttribute("difference", 
					Difference.ToString(CultureInfo.InvariantCulture)
					);

				if (Operator != ValidationCompareOperator.Equal)
				{
					writer.AddAttribute("operator", 
						PropertyConverter.EnumToString
						(typeof(ValidationCompareOperator), Operator)
						);
				}
			}
		}

		/// <summary>
		/// Returns a value indicating whether the value in the specified input
		/// control is valid.
		/// </summary>
		/// <returns>true if the value in the control is valid; otherwise, false.</returns>
		protected override bool EvaluateIsValid()
		{
			Type = ValidationDataType.Integer;

			DateControlBase c = (DateControlBase) Parent.FindControl(ControlToValidate);
			// Without a ControlToCompare, or if the lookup finds nothing, validation passes.
			DateControlBase comparedControl = (DateControlBase) Parent.FindControl(ControlToCompare);

			if(comparedControl == null)
				return true;

			// Both empty is valid, but exactly one empty is invalid.
			if(c.IsNull && comparedControl.IsNull)
				return true;

			if(c.IsNull || comparedControl.IsNull)
				return false;

			DateTime validatedDate = c.SelectedDate;

			// The sign is compared minus validated, so it is positive when the compared date is
			// later. Validated Jan 1 and compared Jan 11 gives 10. Fractional days round to the
			// nearest even number at .5: 2.5 becomes 2 and 3.5 becomes 4.
			int dayDifference = System.Convert.ToInt32(comparedControl.SelectedDate.Subtract(validatedDate).TotalDays, CultureInfo.InvariantCulture);

			string dayDifferenceText = dayDifference.ToString(CultureInfo.InvariantCulture);

			// The actual difference is the left side. With Difference 7 and GreaterThan, a gap of
			// 10 is valid and 7 is not.
			return Compare(dayDifferenceText, Difference.ToString(CultureInfo.InvariantCulture), Operator, Type);
		}
		#endregion

	}
}
