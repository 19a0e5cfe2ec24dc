/*
 * Base class for the date validators. It hides the inherited Type from the property grid and gives
 * ControlToValidate a BasicDatePickerConverter for design-time editing. Each PreRender subscribes
 * a handler to the page's PreRenderComplete. When client script is on, that handler finds the
 * validated BDPControl in the naming container and has it include and render the validation
 * script. RegisterExpandoAttribute lets subclasses attach expando attributes to the rendered
 * validator. It goes through the AJAX script manager during a partial render and through the
 * page's ClientScript otherwise.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NorriTro.WebControls
{
	#region BaseCompareValidator
	public abstract class BaseCompareValidator : System.Web.UI.WebControls.BaseCompareValidator
	{
		[Browsable(false), Category("Behavior")]
		public new ValidationDataType Type { get { return base.Type; } set { base.Type = value; } }

		/// <summary>
		/// Gets or sets the input control to validate.
		/// </summary>
		/// <value>The input control to validate. The default is an empty string ("").</value>
		/// <remarks><para>This property associates a specified input control with a validator control. When this property is set, validation occurs 
		/// when the <see cref="T:System.Web.UI.Control.Validate"/> method is called.</para></remarks>
		[DefaultValue("")]
		[Category("Behavior")]
		[TypeConverter(typeof(BasicDatePickerConverter))]
		public new string ControlToValidate { get { return base.ControlToValidate; } set { base.ControlToValidate = value; } }

		#region event handlers

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			// Hooking PreRenderComplete makes the script work run after every control on the page
			// has finished its PreRender; the subscription is made on each request because each
			// request gets a new Page.
			Page.PreRenderComplete += new EventHandler(Page_PreRenderComplete);
		}

		/// <summary>
		/// Virtual so subclasses can add their own expando registration after this base step; it
		/// expects ControlToValidate to name a BDPControl in the same naming container.
		/// </summary>
		protected virtual void Page_PreRenderComplete(Object sender, EventArgs e)
		{
			if (EnableClientScript)
			{
				BDPControl valControl = NamingContainer.FindControl(ControlToValidate) as BDPControl;
				valControl.ClientScript.RegisterClientScriptInclude("NorriTro.WebControls.Scripts.validation.js");
				valControl.ClientScript.RenderScripts();
			}
		}
		#endregion

		#region "Registration Methods"
		/// <summary>
		/// Subclasses call this with the validator itself and its ClientID; nothing is registered
		/// when EnableClientScript is off.
		/// </summary>
		internal void RegisterExpandoAttribute(Control control, string controlID, string attributeName, string attributeValue, bool encode)
		{		
			if (EnableClientScript)
			{		
				// Http methods for web applications
				if (BrowserCaps.IsASPNETAJAXPartialRender)
				{
					try
					{
						BDPControl valControl = NamingContainer.FindControl(ControlToValidate) as BDPControl;
						object msAJAXScriptManager = valControl.ClientScript.MicrosoftAJAXScriptManager;
						Type scriptManagerType = null;
						
						if (msAJAXScriptManager != null) 
						{							
							scriptManagerType = msAJAXScriptManager.GetType();
							// Reflection with only Public and Static flags finds statics declared
							// on the exact type, not inherited ones, so a type whose name contains
							// ToolkitScriptManager is swapped for its base type before
							// RegisterExpandoAttribute is looked up.
							if (msAJAXScriptManager.GetType().ToString().IndexOf("ToolkitScriptManager") > -1)
								scriptManagerType = msAJAXScriptManager.GetType().BaseType;
						}
							
						// Invoked as a static method with no target instance; the arguments are
						// the page-level call's arguments with the control put first.
						scriptManagerType.InvokeMember(
							"RegisterExpandoAttribute",
							System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static,
							null,
							null,
							new object[] {control, controlID, attributeName, attributeValue, encode});
					}
					catch
					{
						// Any failure in the reflective path falls back to page-level
						// registration, including the case where no script manager was found and
						// scriptManagerType stayed null.
						control.Page.ClientScript.RegisterExpandoAttribute(controlID, attributeName, attributeValue, encode);					
					}
				}
				else
				{	
					control.Page.ClientScript.RegisterExpandoAttribute(controlID, attributeName, attributeValue, encode);				
				}		
			}
		}

		#endregion
	}
	#endregion
}
