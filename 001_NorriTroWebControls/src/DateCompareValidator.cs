using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Globalization;

namespace NorriTro.WebControls
{
	#region DateCompareValidator

		/// <summary>
		/// Compares date values in specified controls for a specialized validation. Its functionality is the same as the standard <see cref="T:System.Web.UI.WebControls.CompareValidator"/> control, though
		/// BasicDateCompareValidator was designed to work with the BasicDatePicker, which does not store any date information in the custom properties of the control.
		/// </summary>
		[ToolboxData("<{0}:DateCompareValidator runat=\"server\" ErrorMessage=\"DateCompareValidator\"></{0}:DateCompareValidator>")]
		[System.Drawing.ToolboxBitmap(typeof(DateCompareValidator), "Resources.DateCompareValidator.bmp")]
		[DefaultEvent("ServerValidate")]
		[Description("Compares the value entered by the user into a date control with the value entered into another date control or a constant.")]
		public class DateCompareValidator : BaseCompareValidator
		{
			#region public properties

			/// <summary>
			/// Gets or sets the input control to compare with the input control being validated.
			/// </summary>
			/// <value>The name of the control to compare.</value>
			/// <remarks>This property gets or sets the input control to compare with the input control being validated. To compare against a literal discrete value,
			/// use the <see cref="T:NorriTro.WebControls.DateCompareValidator.DateToCompare"/> property instead of the <see cref="T:NorriTro.WebControls.DateCompareValidator.ControlToCompare"/> property.</remarks>
			[DefaultValue("")]
			[Description("Gets or sets the input control to compare with the input control being validated.")]
			[Category("Behavior")]
			[TypeConverter(typeof(BasicDatePickerConverter))]
			public string ControlToCompare
			{
				// Unset reads as empty. Empty means the comparison uses DateToCompare instead of
				// another control.
				get
				{
					object val = ViewState["ControlToCompare"];
					return val != null ? (string)val : string.Empty;
				}
				set { ViewState["ControlToCompare"] = value; }
			}

			/// <summary>
			/// Gets or sets the comparison operation to perform.
			/// </summary>
			/// <value>Any of the <see cref="T:System.Web.UI.WebControls.ValidationCompareOperator"/> values:
			/// <para>The <see cref="T:System.Web.UI.WebControls.ValidationCompareOperator"/> property can be set to the following values.<br/><br/><table class="property" width="100%%"><tr><td class="value"><see cref="F:System.Web.UI.WebControls.ValidationCompareOperator.Equal">System.Web.UI.WebControls.ValidationCompareOperator.Equal</see></td><td>Indicates that a perform an equal (==) comparison operation.<br/><br/></td></tr><tr><td class="value"><see cref="F:System.Web.UI.WebControls.ValidationCompareOperator.NotEqual">System.Web.UI.WebControls.ValidationCompareOperator.NotEqual</see></td><td>Indicates that a perform an inequality (!=) comparison operation.<br/><br/></td></tr><tr><td class="value"><see cref="F:System.Web.UI.WebControls.ValidationCompareOperator.GreaterThan">System.Web.UI.WebControls.ValidationCompareOperator.GreaterThan</see></td><td>Indicates that a perform a "greater than" (&gt;) comparison operation.<br/><br/></td></tr><tr><td class="value"><see cref="F:System.Web.UI.WebControls.ValidationCompareOperator.GreaterThanEqual">System.Web.UI.WebControls.ValidationCompareOperator.GreaterThanEqual</see></td><td>Indicates that a perform a "greater than or equal to" (&gt;=) comparison operation.<br/><br/></td></tr><tr><td class="value"><see cref="F:System.Web.UI.WebControls.ValidationCompareOperator.LessThan">System.Web.UI.WebControls.ValidationCompareOperator.LessThan</see></td><td>Indicates that a perform a "less than" (&lt;) comparison operation.<br/><br/></td></tr><tr><td class="value"><see cref="F:System.Web.UI.WebControls.ValidationCompareOperator.LessThanEqual">System.Web.UI.WebControls.ValidationCompareOperator.LessThanEqual</see></td><td>Indicates that a perform a "less than or equal to" (&lt;=) comparison operation.<br/><br/></td></tr><tr><td class="value"><see cref="F:System.Web.UI.WebControls.ValidationCompareOperator.DataTypeCheck">System.Web.UI.WebControls.ValidationCompareOperator.DataTypeCheck</see></td><td>Indicates that a check for simple data type should be performed. This value is used for validation using the DateCompareValidator control.<br/><br/></td></tr></table></para></value>
			/// <remarks>Use this property to specify the operator you want to use to perform the comparison. You can use any of the relational or equality operators 
			/// (such as "greater than", "less than", or "equal"). For example, to determine if the values in the control being validated and the comparison control
			/// are not equal, use the <see cref="F:System.Web.UI.WebControls.ValidationCompareOperator.NotEqual"/> operator.
			/// <para>If you specify <see cref="F:System.Web.UI.WebControls.ValidationCompareOperator.DataTypeCheck"/> as the value of this property, the validation check is always considered successful.</para></remarks>
			[DefaultValue(ValidationCompareOperator.Equal)]
			[Description("Gets or sets the comparison operation to perform.")]
			[Category("Behavior")]
			public ValidationCompareOperator Operator
			{
				get
				{
					object val = ViewState["Operator"];
					return val != null ? (ValidationCompareOperator)val : ValidationCompareOperator.Equal;
				}
				set
				{
					// Relies on Equal and DataTypeCheck being the lowest and highest enum members.
					// Out-of-range values throw instead of reaching view state.
					if (value < ValidationCompareOperator.Equal || value > ValidationCompareOperator.DataTypeCheck)
						throw new ArgumentOutOfRangeException("value");

					ViewState["Operator"] = value;
				}
			}

			/// <summary>
			/// Gets or sets a constant value to compare with the value entered by the user into the date control being validated.
			/// </summary>
			/// <value>The constant value to compare with the value entered by the user into the date control being validated.</value>
			/// <remarks>This property gets or sets a constant value to compare with the value entered by the user into the date control being validated. In contrast to 
			/// the <see cref="T:NorriTro.WebControls.DateCompareValidator.ControlToCompare"/> property, which performs comparisons between two input controls, the <see cref="T:NorriTro.WebControls.DateCompareValidator.DateToCompare"/> property
			/// allows you to perform comparisons against a date constant.</remarks>
			[Description("Gets or sets a constant value to compare with the value entered by the user into the date control being validated.")]
      [Category("Behavior")]
			[DefaultValue("")]
			[TypeConverter(typeof(DateTimeInstanceConverter))]
			public DateTime DateToCompare
			{
				// Unset reads as DateTime.MinValue. That value doubles as "no constant", so a
				// constant of exactly MinValue is never sent to the client.
				get
				{
					object val = ViewState["DateToCompare"];
					return val != null ? (DateTime)val : DateTime.MinValue;
				}
				set { ViewState["DateToCompare"] = value; }
			}

			/// <summary>
			/// Gets or sets the data type of the values being compared.
			/// </summary>
			/// <value>The data type of the values being compared.</value>
			/// <remarks><para>This property is set to <see cref="F:System.Web.UI.WebControls.ValidationDataType.Date" /> during rendering and validation.</para></remarks>
			[Category("Behavior")]
			[Browsable(false)]
			public new ValidationDataType Type
			{
				get { return base.Type; }
				set { base.Type = value; }
			}

            #endregion

            #region constructor
            
            public DateCompareValidator()
            {
            }
			
			#endregion

			#region "Events"

			/// <summary>
			/// Runs after the base has registered validation.js. It writes the expandos that the
			/// client evaluation function reads.
			/// </summary>
			protected override void Page_PreRenderComplete(Object sender, EventArgs e)
			{
				base.Page_PreRenderComplete(sender, e);

				// Find the relevant rendering control.
                BDPControl renderingControl = NamingContainer.FindControl(ControlToValidate) as BDPControl;

				// Forced to Date on every render, whatever Type was set to, so the client matches
				// EvaluateIsValid.
				Type = ValidationDataType.Date;
			
				RegisterExpandoAttribute(this, ClientID, "controltype", renderingControl.GetType().ToString(), false);
				RegisterExpandoAttribute(this, ClientID, "evaluationfunction", "BasicDateCompareValidatorEvaluateIsValid", false);
				
				// If we are comparing against another control and not a set value
				if (ControlToCompare.Length > 0)
				{
					// ControlToCompare must name a control in NamingContainer; otherwise
					// FindControl returns null and this throws. The client receives that control's
					// runtime type name and its rendered ID.
					RegisterExpandoAttribute(this, ClientID, "controltocomparetype", NamingContainer.FindControl(ControlToCompare).GetType().ToString(), false);
					RegisterExpandoAttribute(this, ClientID, "controltocompare", this.GetControlRenderID(ControlToCompare), false);
					// controlhookup receives the same rendered ID as controltocompare.
					RegisterExpandoAttribute(this, ClientID, "controlhookup", this.GetControlRenderID(ControlToCompare), false);
				}
				// Written with the invariant culture: full month name, unpadded day, four-digit
				// year and 24-hour time. The string therefore does not depend on the server
				// culture.
				if (DateToCompare != DateTime.MinValue)
					RegisterExpandoAttribute(this, ClientID, "valuetocompare", DateToCompare.ToString("MMMM d, yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture), false);
				
				// Equal is the default and is never written as an expando.
				if (Operator != ValidationCompareOperator.Equal)
					RegisterExpandoAttribute(this, ClientID, "operator", PropertyConverter.EnumToString(typeof(ValidationCompareOperator), Operator), false);
			}
			#endregion
			
			#region "Validation methods"
			/// <summary>
			/// Server-side check. Controls are found through Parent here but through
			/// NamingContainer during rendering. Both IDs must name DateControlBase controls, or
			/// the hard casts throw.
			/// </summary>
			protected override bool EvaluateIsValid()
			{	
				// Set the type to Date
				Type = ValidationDataType.Date;

				// Find control to validate.
                DateControlBase ctrlToValidate = (DateControlBase)Parent.FindControl(ControlToValidate);

                // An empty date passes this validator.
                if (ctrlToValidate.IsNull)
                    return true;               

				// Calculate 1st operand, a date
                DateTime validatedDate = ctrlToValidate.SelectedDate;

				DateTime comparedDate;
				// A non-empty ControlToCompare takes priority, and DateToCompare is then ignored.
				if (ControlToCompare.Length > 0)
				{
					// Find control to compare to.
                    DateControlBase ctrlToCompare = (DateControlBase)Parent.FindControl(ControlToCompare);

                    if (ctrlToCompare.IsNull)
                        return true;  
					
					// 2nd operand is a date
                    comparedDate = ctrlToCompare.SelectedDate;
				}
				else
				{
					// If neither is set, the comparison is against DateTime.MinValue.
					comparedDate = DateToCompare;
				}

				return BasicDatePickerCompare(validatedDate, comparedDate, Operator);
			}

			/// <summary>
			/// Compares the full DateTime, time of day included: 10:00 and 10:01 on the same day
			/// are not Equal. DataTypeCheck and unrecognised operators always pass.
			/// </summary>
			protected bool BasicDatePickerCompare(DateTime dateOne, DateTime dateTwo, ValidationCompareOperator op)
			{
				if (op == ValidationCompareOperator.DataTypeCheck)
					return true;

				switch (op)
				{
					case ValidationCompareOperator.Equal:
						return dateOne == dateTwo;

					case ValidationCompareOperator.NotEqual:
						return dateOne != dateTwo ;
					
					case ValidationCompareOperator.GreaterThan:
						return (dateOne > dateTwo) ;

					case ValidationCompareOperator.GreaterThanEqual:
						return (dateOne >= dateTwo);

					case ValidationCompareOperator.LessThan:
						return (dateOne < dateTwo);

					case ValidationCompareOperator.LessThanEqual:
						return (dateOne <= dateTwo);

					default:
						return true;
				}
			}

			#endregion
		}
		#endregion
}
