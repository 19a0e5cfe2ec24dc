using System;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NorriTro.WebControls {
	/// <summary>
	/// Passes when the selected date lies between MinimumDate and MaximumDate, both inclusive. An
	/// empty control also passes.
	/// </summary>
	[
	Description("Checks whether the date value supplied is within a specified range of dates."),
	ToolboxBitmap(typeof(DateRangeValidator), "Resources.DateRangeValidator.bmp"),
	ToolboxData("<{0}:DateRangeValidator runat=\"server\" ErrorMessage=\"DateRangeValidator\"></{0}:DateRangeValidator>")
	]
	public class DateRangeValidator : BaseCompareValidator {

        /// <summary>
        /// Creates a new instance of the DateRangeValidator class.
        /// </summary>
		[Description("Creates a new instance of the DateRangeValidator class.")]
		public DateRangeValidator() { }

        /// <summary>
        /// Occurs when the DateRangevalidator is being rendered in preparation of display.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected override void Page_PreRenderComplete(object sender, EventArgs e) {
			base.Page_PreRenderComplete(sender, e);

			// ControlToValidate must name a BDPControl in this naming container, because its type
			// name is sent to the client.
			BDPControl bdc = (NamingContainer.FindControl(ControlToValidate) as BDPControl);

			// Set before the expandos are registered so that base comparisons treat the values as
			// dates.
			Type = ValidationDataType.Date;

			RegisterExpandoAttribute(this, ClientID, "controltype", bdc.GetType().ToString(), false);
			RegisterExpandoAttribute(this, ClientID, "evaluationfunction", "BasicDateRangeValidatorEvaluateIsValid", false);
			// Bounds are sent as short date strings in the current culture, so the client must
			// parse that same format.
			RegisterExpandoAttribute(this, ClientID, "maximumvalue", MaximumDate.ToShortDateString(), false);
			RegisterExpandoAttribute(this, ClientID, "minimumvalue", MinimumDate.ToShortDateString(), false);
		}

        /// <summary>
        /// When overridden in a derived class, this method contains the code to determine if the value entered into the associated input control is valid.
        /// </summary>
        /// <returns>
        /// true if the value in the input control is valid; otherwise, false.
        /// </returns>
		protected override bool EvaluateIsValid() {
			
			Type = ValidationDataType.Date;

            // Here the lookup goes through Parent rather than NamingContainer, so
            // ControlToValidate must resolve both ways.
            DateControlBase dc = (DateControlBase)Parent.FindControl(ControlToValidate);
			
			// An empty control is treated as valid.
			if(dc.IsNull)
				return true;

			string dateToTest = dc.SelectedDate.ToShortDateString();

			// Both bounds are inclusive. With a minimum of 1 Jan and a maximum of 31 Jan, both 1
			// Jan and 31 Jan pass.
			if(Compare(dateToTest, MinimumDate.ToShortDateString(), ValidationCompareOperator.GreaterThanEqual, Type))
				if(Compare(dateToTest, MaximumDate.ToShortDateString(), ValidationCompareOperator.LessThanEqual, Type))
					return true;

			return false;
		}

        /// <summary>
        /// Gets or sets the maximum date of the validation range.
        /// </summary>
        /// <value>The maximum date.</value>
        [
        Category("Behavior"),
        Description("Gets or sets the maximum date of the validation range.")
        ]
        [TypeConverter(typeof(DateTimeInstanceConverter))]
        public DateTime MaximumDate
        {
            get
            {
                object o = ViewState["MaximumDate"];

                // An unset maximum reads as DateTime.MinValue at design time but as
                // DateTime.MaxValue at run time, where it imposes no upper bound.
                if (DesignMode && o == null)
                    return DateTime.MinValue;

                if (o != null)
                    return (DateTime)o;

                return DateTime.MaxValue;
            }
            set
            {
                ViewState["MaximumDate"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the minimum date of the validation range.
        /// </summary>
        /// <value>The minimum date.</value>
        [
        Category("Behavior"),
        Description("Gets or sets the minimum date of the validation range.")
        ]
        [TypeConverter(typeof(DateTimeInstanceConverter))]
        public DateTime MinimumDate
        {
            get
            {
                object o = ViewState["MinimumDate"];

                if (o != null)
                    return (DateTime)o;

                // An unset minimum is DateTime.MinValue, which imposes no lower bound.
                return DateTime.MinValue;
            }
            set
            {
                ViewState["MinimumDate"] = value;
            }
        }

	}
}
