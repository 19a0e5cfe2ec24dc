/*
 * Base for validators that target the library's date and time controls. After the page finishes
 * PreRender, a validator with client script enabled registers the validation script. It uses the
 * target's ClientScriptManager when the target is a BDPControl and its own otherwise. Subclasses
 * pass client-side values with RegisterExpandoAttribute. During an ASP.NET AJAX partial render,
 * that method calls the static method of the same name on the AJAX script manager's type by
 * reflection. Otherwise, or on any failure, it uses the page's ClientScript.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NorriTro.WebControls
{
	/// <summary>
	/// Summary description for BaseValidator.
	/// </summary>
	public abstract class BaseValidator : System.Web.UI.WebControls.BaseValidator
	{		
		/// <summary>
		/// Redeclared to attach this library's type converter and designer attributes; the value is
		/// still stored by the base property.
		/// </summary>
		[
		DefaultValue(""),
		TypeConverter( typeof( BasicDatePickerConverter ) ),
		Category("Behavior")
		]
		new public string ControlToValidate
		{
			get
			{
				return base.ControlToValidate;
			}
			set
			{
				base.ControlToValidate = value;
			}
		}

		private ClientScriptManager clientScriptManager;
		internal ClientScriptManager ClientScript
		{
			get
			{
				if(clientScriptManager == null)
				{
					clientScriptManager = new ClientScriptManager(this);
				}
			
				return clientScriptManager;
			}
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender (e);
			this.Page.PreRenderComplete += new EventHandler(this.Page_PreRenderComplete);
		}

		protected virtual void Page_PreRenderComplete(object sender, EventArgs e)
        {
			if(this.EnableClientScript)
			{
				BDPControl BDP = NamingContainer.FindControl(this.ControlToValidate) as BDPControl;
				// Using the date control's manager sends the include through the same manager as
				// that control's own scripts.
				ClientScriptManager script = (BDP == null) ? this.ClientScript : BDP.ClientScript;
                script.RegisterClientScriptInclude("NorriTro.WebControls.Scripts.validation.js");
				script.RenderScripts();
			}
		}

		/// <summary>
		/// Registers a non-standard (i.e. containing a custom attribute) expando attribute on the client
		/// </summary>
		internal void RegisterExpandoAttribute(Control control, string controlID
			, string attributeName, string attributeValue, bool encode)
        {
			if(this.EnableClientScript)
			{
                // In a partial render the expando is handed to the AJAX script manager's static
                // RegisterExpandoAttribute, called by reflection.
                if (BrowserCaps.IsASPNETAJAXPartialRender)
                {
                    try
                    {
                        // Bug: 1479 - Enabled strings to be encoded for passing to in Register expando attribute
                        BDPControl BDP = NamingContainer.FindControl(this.ControlToValidate) as BDPControl;
                        Type MicrosoftScriptManagerType = null;
                        object objectScriptManager = BDP.ClientScript.MicrosoftAJAXScriptManager;
                        if (objectScriptManager != null)
                        {
                            MicrosoftScriptManagerType = objectScriptManager.GetType();
                            // InvokeMember with these flags and no FlattenHierarchy does not find
                            // static methods declared on a base type. So for a type whose name
                            // contains ToolkitScriptManager, the lookup moves to its base type.
                            if (objectScriptManager.GetType().ToString().IndexOf("ToolkitScriptManager") > -1)
                            {
                                MicrosoftScriptManagerType = objectScriptManager.GetType().BaseType;
                            }
                        }

                        // This call throws if no script manager was found, because the type then
                        // stays null. It also throws when the target is not a BDPControl or the
                        // method is missing. Each of these cases lands in the catch below.
                        MicrosoftScriptManagerType.InvokeMember(
                        "RegisterExpandoAttribute"
                        , System.Reflection.BindingFlags.InvokeMethod
                            | System.Reflection.BindingFlags.Public
                            | System.Reflection.BindingFlags.Static
                        , null
                        , null
                        , new object[] { 
								control
								, controlID
								, attributeName
								, attributeValue
								, encode }
                        );
                    }
                    // Bug: 1469 - Scripts no longer output with RegisterExpandoAttribute
                    catch
                    {
                        // The fallback sends the same arguments to the page's standard
                        // ClientScriptManager.
                        control.Page.ClientScript.RegisterExpandoAttribute(
                              controlID
                            , attributeName
                            , attributeValue
                            , encode);
                    }
                }
                else
                {
                    // Bug: 1469 - Scripts no longer output with RegisterExpandoAttribute
                    control.Page.ClientScript.RegisterExpandoAttribute(
                    controlID
                    , attributeName
                    , attributeValue
                    , encode);
                }
			}
		}
	}
}
