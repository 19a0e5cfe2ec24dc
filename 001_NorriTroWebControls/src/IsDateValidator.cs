using System;
using System.ComponentModel;
using System.Web.UI;
using System.Drawing;

namespace NorriTro.WebControls
{

    /// <summary>
    /// Determines if the value supplied can be converted into a valid DateTime object.
    /// </summary>
    [Description("Determines if the value supplied can be converted into a valid DateTime object.")]
    [ToolboxData("<{0}:IsDateValidator runat=\"server\" ErrorMessage=\"IsDateValidator\"></{0}:IsDateValidator>")]
    [ToolboxBitmap(typeof(IsDateValidator), "Resources.IsDateValidator.bmp")]
    public class IsDateValidator : BaseValidator
    {
        /// <summary>
        /// Creates a new IsDateValidator.
        /// </summary>
        public IsDateValidator()
            : base()
        {
        }


        /// <summary>
        /// Renders the client side script for initalization.
        /// </summary>
        protected override void Page_PreRenderComplete(object sender, EventArgs e)
        {
            base.Page_PreRenderComplete(sender, e);
            
            // ControlToValidate must name a BDPControl in the same naming container, because c is
            // dereferenced on the next line.
            BDPControl c = this.NamingContainer.FindControl(this.ControlToValidate) as BDPControl;

            // These expandos tell the client-side validation which control type it is checking and
            // which function evaluates it.
            RegisterExpandoAttribute(this, this.ClientID, "controltype", c.GetType().ToString(), false);
            RegisterExpandoAttribute(this, this.ClientID, "evaluationfunction", "BasicIsDateValidatorEvaluateIsValid", false);
        }


        /// <summary>
        /// Evaluates the control's validity.
        /// </summary>
        /// <returns></returns>
        protected override bool EvaluateIsValid()
        {
            // This is a direct cast, so only a missing control reaches the null check. A control
            // that is not a DateControlBase throws InvalidCastException instead.
            DateControlBase c = (DateControlBase)this.NamingContainer.FindControl(this.ControlToValidate);
            
            if (c == null) { return false; }

            // Any DateControlBase that is not a BDPLite is treated as a BasicDatePicker.
            if (c is BDPLite)
            {
                if (!((BDPLite)c).IsDate) { return false; }
            }
            else
            {
                if (!((BasicDatePicker)c).IsDate) { return false; }
            }
                        
            return true;
        }



    } // IsDateValidator
}
