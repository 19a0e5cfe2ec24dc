using System;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NorriTro.WebControls {
	/// <summary>
	/// Compares a TimePicker's time with another TimePicker or with TimeToCompare. An empty control
	/// passes.
	/// </summary>
	[
	ToolboxData("<{0}:TimeCompareValidator runat=\"server\" ErrorMessage=\"TimeCompareValidator\"></{0}:TimeCompareValidator>"),
	ToolboxBitmap(typeof(TimeCompareValidator), "Resources.TimeCompareValidator.bmp"),
	DefaultEvent("ServerValidate"),
	Description("Compares the value entered by the user into a date control with the value entered into another date control or a constant.")
	]
	public class TimeCompareValidator : BaseCompareValidator {

        [
        Category("Behavior"),
        Description("Gets or sets the input control to compare with the input control being validated."),
        DefaultValue(""),
        TypeConverter(typeof(BasicTimePickerConverter))
        ]
		public string ControlToCompare {
			get {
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
				// Stored under "TimeCompareOperator". Changing the key drops any value already
				// held in view state.
				object o = ViewState["TimeCompareOperator"];

				if (o != null)
					return (ValidationCompareOperator)o;

				return ValidationCompareOperator.Equal;
			}
			set {
				// Accepts only the defined range from Equal through DataTypeCheck.
				if (value < ValidationCompareOperator.Equal || value > ValidationCompareOperator.DataTypeCheck)
					throw new ArgumentOutOfRangeException("value");

				ViewState["TimeCompareOperator"] = value;
			}
		}

        [
        Category("Behavior"),
        Description("Gets or sets a constant value to compare with the value entered by the user into the date control being validated."),
        DefaultValue("")
        ]
		public TimeSpan TimeToCompare {
			get {
				object o = ViewState["TimeToCompare"];

				if (o != null)
					return (TimeSpan)o;

				// TimeSpan.MinValue means "not set". Such a value is neither sent to the client
				// nor used in a comparison.
				return TimeSpan.MinValue;
			}
			set {
				ViewState["TimeToCompare"] = value;
			}
		}

        ///<summary>
        ///        Gets or sets the data type to convert the value
        ///        being compared or validated to, prior to performing
        ///        the comparison. 
        ///    </summary>
        ///<value>
        ///        One of the <see cref="T:System.Web.UI.WebControls.ValidationDataType"></see>
        ///        values: <see cref="F:System.Web.UI.WebControls.ValidationDataType.String"></see>
        ///        (default), <see cref="F:System.Web.UI.WebControls.ValidationDataType.Integer"></see>,
        ///        <see cref="F:System.Web.UI.WebControls.ValidationDataType.Double"></see>, <see cref="F:System.Web.UI.WebControls.ValidationDataType.Date"></see>, or
        ///        <see cref="F:System.Web.UI.WebControls.ValidationDataType.Currency"></see>. 
        ///      
        ///</value>
        [
        Category("Behavior"),
        Browsable(false)
        ]
		public new ValidationDataType Type {
			// Hidden from the property grid, because the validator overwrites Type with Date
			// before each render and evaluation.
			get { return base.Type; }
			set { base.Type = value; }
		}

        /// <summary>
        /// Occurs when the TimeComparevalidator is being rendered in preparation of display.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected override void Page_PreRenderComplete(object sender, EventArgs e) {
			base.Page_PreRenderComplete(sender, e);

			// ControlToValidate must resolve to a BDPControl in this naming container.
			BDPControl bdc = (NamingContainer.FindControl(ControlToValidate) as BDPControl);

			// Forced to Date on every render, whatever the markup sets.
			Type = System.Web.UI.WebControls.ValidationDataType.Date;

			RegisterExpandoAttribute(this, ClientID, "controltype", bdc.GetType().ToString(), false);
			RegisterExpandoAttribute(this, ClientID, "evaluationfunction", "BasicTimeCompareValidatorEvaluateIsValid", false);

			if(ControlToCompare.Length > 0) {
				// Both type attributes come from the validated control, so the compare control is
				// expected to be of the same type.
				RegisterExpandoAttribute(this, ClientID, "controltocomparetype", bdc.GetType().ToString(), false);
				RegisterExpandoAttribute(this, ClientID, "controltocompare", GetControlRenderID(ControlToCompare), false);
				RegisterExpandoAttribute(this, ClientID, "controlhookup", GetControlRenderID(ControlToCompare), false);
			}

			if(TimeToCompare != TimeSpan.MinValue)
				RegisterExpandoAttribute(this, ClientID, "valuetocompare", TimeToCompare.ToString(), false);

			// The operator is sent only when it is not Equal, so the client side must treat a
			// missing operator as Equal.
			if(Operator != ValidationCompareOperator.Equal)
				RegisterExpandoAttribute(this, ClientID, "operator", Enum.GetName(typeof(ValidationCompareOperator), Operator), false);
		}

        /// <summary>
        /// When overridden in a derived class, this method writes the opening HTML tag attributes for the validator to the specified output stream.
        /// </summary>
        /// <param name="writer">The <see cref="T:System.Web.UI.HtmlTextWriter"/> stream writer for the output. </param>
		protected override void AddAttributesToRender(HtmlTextWriter writer) { base.AddAttributesToRender(writer); }

        /// <summary>
        /// When overridden in a derived class, this method contains the code to determine if the value entered into the associated input control is valid.
        /// </summary>
        /// <returns>
        /// true if the value in the input control is valid; otherwise, false.
        /// </returns>
		protected override bool EvaluateIsValid() {
			Type = System.Web.UI.WebControls.ValidationDataType.Date;
			// Here the lookup goes through Parent, unlike the render path, which uses
			// NamingContainer.
			TimePicker tp1 = (TimePicker)Parent.FindControl(ControlToValidate);

			if(tp1.IsNull)
				return true;

			TimeSpan value1 = tp1.SelectedTime;
			TimeSpan value2;

			// A named compare control takes precedence over TimeToCompare.
			if(ControlToCompare.Length > 0) {
                TimePicker tp2 = (TimePicker)Parent.FindControl(ControlToCompare);
				value2 = tp2.SelectedTime;
			} else
				value2 = TimeToCompare;

			// Arguments arrive as (compare value, validated value), and inside the validated time
			// is "right". With value1 10:00, value2 09:00 and GreaterThan, the result is true.
			return BasicTimeValidatorCompare(value2, value1, Operator);
		}

        /// <summary>
        /// Compares two times using the given comparison operation.
        /// </summary>
        /// <param name="timeOne">First time.</param>
        /// <param name="timeTwo">Second time.</param>
        /// <param name="op">The comparison operation to perform.</param>
        /// <returns>true if comparison operation is true, otherwise false.</returns>
		protected bool BasicTimeValidatorCompare(TimeSpan timeOne, TimeSpan timeTwo, ValidationCompareOperator op) {

			// DataTypeCheck always passes, because both values are already TimeSpans.
			if(op == ValidationCompareOperator.DataTypeCheck)
				return true;

			// If either side is unset, the check passes.
			if(timeOne == TimeSpan.MinValue || timeTwo == TimeSpan.MinValue)
				return true;

			// Both spans must be non-negative. A negative span takes the sum below
			// DateTime.MinValue and throws ArgumentOutOfRangeException.
			DateTime left = DateTime.MinValue + timeOne;
			DateTime right = DateTime.MinValue + timeTwo;

			switch (op) {
				case ValidationCompareOperator.Equal:
					return left == right;
				case ValidationCompareOperator.NotEqual:
					return right != left;
				case ValidationCompareOperator.GreaterThan:
					return right > left;
				case ValidationCompareOperator.GreaterThanEqual:
					return right >= left;
				case ValidationCompareOperator.LessThan:
					return right < left;
				case ValidationCompareOperator.LessThanEqual:
					return right <= left;
			}

			// Any operator not listed above passes.
			return true;
		}

	}
}
