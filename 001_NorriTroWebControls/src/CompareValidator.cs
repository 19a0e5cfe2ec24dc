using System;
using System.ComponentModel;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace NorriTro.WebControls
{
	/// <summary>
	/// Compares the value entered by the user into a date control with the value
	/// entered into another date control or a constant.
	/// </summary>
	[
	DescriptionAttribute("Compares the value entered by the user into a date control with the value entered into another date control or a constant."),
	ToolboxDataAttribute("<{0}:CompareValidator runat=server ErrorMessage=\"CompareValidator\"></{0}:CompareValidator>")
	]
	public class CompareValidator : BaseCompareValidator
	{
		#region Properties

		/// <summary>
		/// Gets or sets the input control to compare with the input control being validated.
		/// </summary>
		[
		CategoryAttribute("Behavior"),
		DefaultValueAttribute(""),
		TypeConverterAttribute(typeof(BasicDatePickerConverter)),
		DescriptionAttribute("Gets or sets the input control to compare with the input control being validated.")
		]
		public string ControlToCompare
		{
			get
			{
				object obj = ViewState["ControlToCompare"];
				if (obj != null)
					return (string)obj;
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
					return (ValidationCompareOperator)obj;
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
		/// Gets or sets a constant value to compare with the value entered by
		/// the user into the date control being validated.
		/// </summary>
		[
		CategoryAttribute("Behavior"),
		DefaultValueAttribute(""),
		DescriptionAttribute("Gets or sets a constant value to compare with the value entered by the user into the date control being validated.")
		]
		[TypeConverter(typeof(DateTimeInstanceConverter))]
		public DateTime DateToCompare
		{
			get
			{
				object obj = ViewState["DateToCompare"];
				if (obj != null)
					return (DateTime)obj;
				return DateTime.MinValue;
			}
			set
			{
				ViewState["DateToCompare"] = value;
			}
		}

		/// <summary>
		/// hides the property
		/// </summary>
		[
		CategoryAttribute("Behavior"),
		BrowsableAttribute(false)
		]
		new public ValidationDataType Type
		{
			get
			{
				return base.Type;
			}
			set
			{
				base.Type = value;
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Creates a new CompareValidator instance.
		/// </summary>
		public CompareValidator()
		{

		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Adds attributes to the specified validation control.
		/// </summary>
		/// <param name="writer">The HtmlTextWriter object of the associated BaseValidator instance.</param>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			// Type is forced to Date before the base renders its attributes, so any value set on
			// the hidden Type property is overwritten here and in EvaluateIsValid.
			Type = ValidationDataType.Date;

			base.AddAttributesToRender(writer);

			if (RenderUplevel)
			{
				// ControlToValidate must name a control in the NamingContainer, because the lookup
				// result is dereferenced directly.
				writer.AddAttribute(
					"controltype",
					NamingContainer.FindControl(ControlToValidate).GetType().ToString()
					);
				writer.AddAttribute(
					"evaluationfunction",
					"BasicCompareValidatorEvaluateIsValid"
					);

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
				// DateTime.MinValue means "no constant", so a constant equal to MinValue is never
				// sent to the client.
				if (DateToCompare != DateTime.MinValue)
				{
					writer.AddAttribute("valuetocompare", DateToCompare.ToShortDateString());
				}
				// Equal is the default, so only other operators are written.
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
		/// <returns>true if the value in the input control is valid; otherwise, false.</returns>
		protected override bool EvaluateIsValid()
		{
			Type = ValidationDataType.Date;

			// The lookup here goes through Parent, and the cast throws unless the control is a
			// DateControlBase.
			DateControlBase c = (DateControlBase) Parent.FindControl(ControlToValidate);
			// An empty date is valid, so requiring a value is left to RequiredFieldValidator.
			if (c.IsNull)
				return true;

			string leftText = c.SelectedDate.ToShortDateString();

			string rightText = String.Empty;
			if (ControlToCompare.Length > 0)
			{
				DateControlBase comparedControl = (DateControlBase) Parent.FindControl(ControlToCompare);
				// An empty compared control also passes.
				if (comparedControl.IsNull)
					return true;

				rightText = comparedControl.SelectedDate.ToShortDateString();
			}
			else
			{
				// Without ControlToCompare the constant is always used, including the MinValue
				// default.
				rightText = DateToCompare.ToShortDateString();
			}

			// Both sides go through ToShortDateString, so the time of day is dropped and dates
			// compare by day.
			return BasicDatePickerCompare(leftText, rightText, Operator, Type);
		}


		#endregion

		/// <summary>
		/// we have to doo this because of date parsing problem
		/// </summary>
		protected bool BasicDatePickerCompare(string leftText, string rightText, ValidationCompareOperator op, ValidationDataType type)
		{
			// Convert here is the base class overload, hence System.Convert below. When parsing
			// fails, the out value is null.
			object left;
			Convert(leftText, type, out left);
			object right;
			Convert(rightText, type, out right);

			//if we have empty values then we cannot compare
			//empty values are valid
			if (left == null && right == null)
			{
				return true;
			}

			// DataTypeCheck always passes once at least one side parsed.
			if (op == ValidationCompareOperator.DataTypeCheck)
			{
				return true;
			}

			DateTime leftValue = System.Convert.ToDateTime(left, CultureInfo.InvariantCulture);
			DateTime rightValue = System.Convert.ToDateTime(right, CultureInfo.InvariantCulture);
			switch (op)
			{
				case ValidationCompareOperator.Equal:
				{
					return leftValue == rightValue;
				}
				case ValidationCompareOperator.NotEqual:
				{
					return leftValue != rightValue;
				}
				case ValidationCompareOperator.GreaterThan:
				{
					return (leftValue > rightValue);
				}
				case ValidationCompareOperator.GreaterThanEqual:
				{
					return (leftValue >= rightValue);
				}
				case ValidationCompareOperator.LessThan:
				{
					return (leftValue < rightValue);
				}
				case ValidationCompareOperator.LessThanEqual:
				{
					return (leftValue <= rightValue);
				}
			}
			// The Operator setter limits values to the cases above plus DataTypeCheck, which
			// returned earlier.
			return true;
		}


	}
	
}
