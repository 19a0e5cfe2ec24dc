using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NorriTro.WebControls
{
	/// <summary>
	/// Calls a developer-defined validation function to validate a date control.
	/// </summary>
	[
	DescriptionAttribute("Performs user-defined validation on an input control."),
	ToolboxDataAttribute("<{0}:CustomValidator runat=server ErrorMessage=\"CustomValidator\"></{0}:CustomValidator>"),
	DefaultEvent("ServerValidate")
	]
	public class CustomValidator : BaseValidator
	{
		#region Events

		/// <summary>
		/// Creates the event handler for the ServerValidate event.
		/// </summary>
		[
		DescriptionAttribute("Creates the event handler for the ServerValidate event.")
		]
		public delegate void ServerValidateEventHandler(object sender, ServerValidateEventArgs e);

		/// <summary>
		/// Occurs when validation is performed on the server.
		/// </summary>
		[
		DescriptionAttribute("Occurs when validation is performed on the server.")
		]
		public event ServerValidateEventHandler ServerValidate;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the JavaScript function that is fired.
		/// </summary>
		[
		CategoryAttribute("Behavior"),
		DefaultValueAttribute(""),
		DescriptionAttribute("Gets or sets the JavaScript function that is fired.")
		]
		public string ClientValidationFunction
		{
			get
			{
				object obj = ViewState["ClientValidationFunction"];
				if (obj != null)
					return (string) obj;
				return String.Empty;
			}
			set
			{
				ViewState["ClientValidationFunction"] = value;
			}
		}

		#endregion

		#region Construtor

		/// <summary>
		/// Creates a new CustomValidator instance.
		/// </summary>
		[
		DescriptionAttribute("Creates a new CustomValidator instance.")
		]
		public CustomValidator()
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
			// The base attributes are written first, before the uplevel additions.
			base.AddAttributesToRender(writer);
			if (RenderUplevel)
			{
				writer.AddAttribute("evaluationfunction", "BasicCustomValidatorEvaluateIsValid");

				// The attribute is written only when a function is named.
				if (ClientValidationFunction.Length > 0)
					writer.AddAttribute("clientvalidationfunction", ClientValidationFunction);
			}
		}

		/// <summary>
		/// Determines whether the control properties are set properly.
		/// </summary>
		/// <returns>true if values are valid; otherwise, false.</returns>
		protected override bool ControlPropertiesValid()
		{
			// ControlToValidate is optional for this validator. A bad name surfaces as an
			// exception from the check, so this method never returns false.
			string controlToValidate = ControlToValidate;
			if (controlToValidate.Length > 0) 
				CheckControlValidationProperty(controlToValidate, "ControlToValidate");
			
			return true;
		}

		/// <summary>
		/// Runs validation and returns a True value if validation succeeds.
		/// </summary>
		/// <returns>true if the value in an input control is valid; otherwise, false.</returns>
		protected override bool EvaluateIsValid()
		{			
			// c is null when nothing is found. The event is then still raised, with an empty
			// value.
			BasicDatePicker c = (BasicDatePicker) Parent.FindControl(ControlToValidate);
			// An empty date passes without raising ServerValidate.
			if(c != null && c.IsNull)
				return true;

			string controlValue = (c == null) ? String.Empty : c.SelectedDate.ToShortDateString();

			// IsValid starts as true, so handlers that never set it leave the value valid.
			ServerValidateEventArgs serverArgs = new ServerValidateEventArgs(controlValue, true);
			return OnServerValidate(serverArgs);
		}

		/// <summary>
		/// Raises the ServerValidate event.
		/// </summary>
		/// <param name="e">An object that contains the event data.</param>
		/// <returns>true if no handler is attached; otherwise, the validation result set by the handlers.</returns>
		[
		DescriptionAttribute("Occurs when validation is performed on the server.")
		]
		protected virtual bool OnServerValidate(ServerValidateEventArgs e)
		{
			// All handlers share one args object, so the last one to set IsValid decides. With no
			// handler the value is valid.
			if (ServerValidate != null)
			{
				//call the event
				ServerValidate(this, e);
				return e.IsValid;
			}
			return true;
		}
		#endregion

	}
}
