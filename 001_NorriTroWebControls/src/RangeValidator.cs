using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NorriTro.WebControls
{
	/// <summary>
	/// Checks whether the value of a specified input control falls between a pair of values.
	/// </summary>
	[
	ToolboxDataAttribute("<{0}:RangeValidator runat=server ErrorMessage=\"RangeValidator\"></{0}:RangeValidator>")
	]
	public class RangeValidator : BaseCompareValidator
	{
		#region Properties

		/// <summary>
		/// Gets or sets the maximum date of the validation range.
		/// </summary>
		[
		CategoryAttribute("Behavior"),
		DescriptionAttribute("Gets or sets the maximum date of the validation range.")
		]
		[TypeConverter(typeof(DateTimeInstanceConverter))]
		public DateTime MaximumDate
		{
			// An unset value reads as DateTime.MinValue, which then serves as the upper bound.
			get
			{
				object obj = ViewState["MaximumDate"];
				if (obj != null)
					return (DateTime) obj;
				return DateTime.MinValue;
			}
			set
			{
				ViewState["MaximumDate"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the minimum date of the validation range.
		/// </summary>
		[
		CategoryAttribute("Behavior"),
		DescriptionAttribute("Gets or sets the minimum date of the validation range.")
		]
		[TypeConverter(typeof(DateTimeInstanceConverter))]
		public DateTime MinimumDate
		{
			// An unset value reads as DateTime.MinValue.
			get
			{
				object obj = ViewState["MinimumDate"];
				if (obj != null)
					return (DateTime) obj;
				return DateTime.MinValue;
			}
			set
			{
				ViewState["MinimumDate"] = value;
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Creates a new instance of the RangeValidator class.
		/// </summary>
		[
		DescriptionAttribute("Creates a new instance of the RangeValidator class.")
		]
		public RangeValidator()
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
			Type = ValidationDataType.Date;

			base.AddAttributesToRender(writer);

			if (RenderUplevel)
			{
				writer.AddAttribute("controltype", 
					NamingContainer.FindControl(ControlToValidate).GetType().ToString()
					);
				writer.AddAttribute("evaluationfunction", 
					"BasicRangeValidatorEvaluateIsValid"
					);
				// Both bounds use the current culture's short date pattern, and the time is
				// dropped.
				writer.AddAttribute("maximumvalue", MaximumDate.ToShortDateString());
				writer.AddAttribute("minimumvalue", MinimumDate.ToShortDateString());
			}
		}

		/// <summary>
		/// Returns a value indicating whether the value in the specified input
		/// control is valid.
		/// </summary>
		/// <returns>true if the value in the input control is valid; otherwise, false.</returns>
		protected override bool EvaluateIsValid()
		{
			Type = ValidationDataType.Date;

			DateControlBase c = (DateControlBase) Parent.FindControl(ControlToValidate);
			if(c.IsNull)
				return true;

			// The time of day is dropped before comparing.
			string controlValue = c.SelectedDate.ToShortDateString();

			// Both bounds are inclusive. The maximum is checked only after the minimum passes.
			bool valueIsBigEnough = Compare(controlValue, MinimumDate.ToShortDateString(),
				ValidationCompareOperator.GreaterThanEqual, Type);
			if (valueIsBigEnough)
			{
				return Compare(controlValue, MaximumDate.ToShortDateString(),
					ValidationCompareOperator.LessThanEqual, Type);
			}
			return false;
		}
		#endregion
	}
}
