/*
 * Validates the time between two TimePicker controls as a whole number of milliseconds, checked
 * against Difference using Operator. EvaluateIsValid subtracts the validated picker's time from
 * the compare picker's time and compares the result as an integer, while Page_PreRenderComplete
 * writes the same settings as expando attributes for a client-side evaluation function. Both set
 * Type to Integer first, because the base Compare converts its string operands by Type. Settings
 * live in ViewState, so they survive postbacks.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NorriTro.WebControls {

	[ 
	ToolboxData("<{0}:TimeDifferenceValidator runat=\"server\" ErrorMessage=\"TimeDifferenceValidator\"></{0}:TimeDifferenceValidator>"),
	ToolboxBitmap(typeof(TimeDifferenceValidator), "Resources.TimeDifferenceValidator.bmp"),
	Description("Validates the difference between two TimePicker controls or a TimePicker control and a System.TimeSpan constant value. ")
	]
	public class TimeDifferenceValidator : BaseCompareValidator {

        /// <summary>
        /// Creates a new instance of the TimeDifferenceValidator object.
        /// </summary>
		[Description("Creates a new instance of the TimeDifferenceValidator object.")]
		public TimeDifferenceValidator() { }

        [
        Category("Behavior"),
        DefaultValue(""),
        Description("Gets or sets the date control to compare with the date control being validated."),
        TypeConverter(typeof(BasicTimePickerConverter))
        ]
        public string ControlToCompare
        {
            get
            {
                object o = ViewState["ControlToCompare"];

                if (o != null)
                    return (string)o;

                return string.Empty;
            }
            set {
                ViewState["ControlToCompare"] = value;
            }
        }

        [
        Category("Behavior"),
        Description("Gets or sets the comparison operation to perform."),
        DefaultValue(ValidationCompareOperator.Equal)
        ]
		public ValidationCompareOperator Operator {
			get {
				object o = ViewState["Operator"];

				if (o != null)
					return (ValidationCompareOperator)o;

				return ValidationCompareOperator.Equal;
			}
			set {
				// Rejects integers cast to the enum that fall outside its defined range before
				// they reach ViewState.
				if (value < ValidationCompareOperator.Equal || value > ValidationCompareOperator.DataTypeCheck)
					throw new ArgumentOutOfRangeException("value");

				ViewState["Operator"] = value;
			}
		}

        /// <summary>
        /// Expected difference in milliseconds, compared with compare time minus validated time;
        /// for example 3600000 is one hour.
        /// </summary>
        [
        DefaultValue(0),
        Category("Behavior")
        ]
		public int Difference {
			get {
				object o = ViewState["Difference"];

				if (o != null)
					return (int)o;

				return 0;
			}
			set {
				ViewState["Difference"] = value;
			}
		}

        /// <summary>
        /// Occurs when the TimeDifferenceValidator is being rendered in preparation of display.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected override void Page_PreRenderComplete(object sender, EventArgs e) {
			base.Page_PreRenderComplete(sender, e);

			BDPControl bdc = (NamingContainer.FindControl(ControlToValidate) as BDPControl);

			Type = ValidationDataType.Integer;

			RegisterExpandoAttribute(this, ClientID, "controltype", bdc.GetType().ToString(), false);
			RegisterExpandoAttribute(this, ClientID, "evaluationfunction", "BasicTimeDifferenceValidatorEvaluateIsValid", false);

			// With no compare control configured, none of its attributes are emitted.
			if(ControlToCompare.Length > 0) {
				RegisterExpandoAttribute(this, ClientID, "controltocomparetype", NamingContainer.FindControl(ControlToCompare).GetType().ToString(), false);
				RegisterExpandoAttribute(this, ClientID, "controltocompare", GetControlRenderID(ControlToCompare), false);
				RegisterExpandoAttribute(this, ClientID, "controlhookup", GetControlRenderID(ControlToCompare), false);
			}

			// The invariant culture keeps the number free of group separators, for example 1800000
			// rather than 1,800,000.
			RegisterExpandoAttribute(this, ClientID, "difference", Difference.ToString(CultureInfo.InvariantCulture), false);

			// Equal is the getter's default, so this attribute appears only for other operators.
			if(Operator != ValidationCompareOperator.Equal)
				RegisterExpandoAttribute(this, ClientID, "operator", Enum.GetName(typeof(ValidationCompareOperator), Operator), false);
			
		}

        /// <summary>
        /// When overridden in a derived class, this method contains the code to determine if the value entered into the associated input control is valid.
        /// </summary>
        /// <returns>
        /// true if the value in the input control is valid; otherwise, false.
        /// </returns>
        protected override bool EvaluateIsValid() {
			
			Type = ValidationDataType.Integer;

			TimePicker tp1 = (TimePicker)Parent.FindControl(ControlToValidate);
            TimePicker tp2 = (TimePicker)Parent.FindControl(ControlToCompare);
			
			// An empty validated picker, or a compare picker that is missing or empty, counts as
			// valid, so an absent value never fails this check.
			if(tp1.IsNull || tp2 == null || tp2.IsNull)
				return true;

			TimeSpan value1 = tp1.SelectedTime;
			TimeSpan value2 = tp2.SelectedTime;

			// Validated 09:00 and compared 09:30 give 1800000, and the reverse gives -1800000;
			// Convert.ToInt32 rounds fractional milliseconds and throws OverflowException beyond
			// about 24.8 days.
			int timeDifference = System.Convert.ToInt32(value2.Subtract(value1).TotalMilliseconds, CultureInfo.InvariantCulture);

			// Compare evaluates left operator right: with GreaterThanEqual and Difference 1800000,
			// a 30-minute gap passes and a 20-minute gap (1200000) fails.
			return Compare(timeDifference.ToString(CultureInfo.InvariantCulture), Difference.ToString(CultureInfo.InvariantCulture), Operator, Type);
		}

	}
}
