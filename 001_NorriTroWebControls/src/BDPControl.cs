/*
 * Base for the library's composite controls, rendered inside a div. Rendering first requires a
 * server form and a license, and without a license outside the designer only a notice is written.
 * In OnPreRender the control hooks the page's PreRenderComplete event. There it registers a shared
 * script file, a culture script and its own startup script through a lazily created
 * ClientScriptManager, then renders them. Subclasses supply the script text by overriding the
 * three virtual script properties.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security.AntiXss;
using System.Security.Permissions;

namespace NorriTro.WebControls
{
	/// <summary>
	/// Summary description for BDPControl.
	/// </summary>
	[
	AspNetHostingPermission(SecurityAction.LinkDemand, Level=AspNetHostingPermissionLevel.Minimal),
	AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal),
	]
	public abstract class BDPControl : System.Web.UI.WebControls.CompositeControl
	{		
		[
        Browsable(false),
		Description("Gets a value indicating whether the current request comes from a DownLevel browser."),
		]
		public bool IsDownLevel
		{
			get{return BrowserCaps.IsDownLevel;}
		}

		[
		DefaultValue(""),
		Category("Behavior"),
		Themeable(false),
		Description("Gets or Sets the Controls ValidationGroup")]
		public string ValidationGroup
		{
			get
			{
				// Reads from view state and returns an empty string rather than null when the
				// value was never set.
				object oValue = ViewState["ValidationGroup"];
				if(oValue != null)
				{
					return (string)oValue;
				}
				return string.Empty;
			}
			set
			{
				ViewState["ValidationGroup"] = value;
			}
		}

		internal bool DesignMode
		{
			get{return base.DesignMode;}
		}

		protected override HtmlTextWriterTag TagKey
		{
			get{return HtmlTextWriterTag.Div;}
		}

		// this event (Page_PreRenderComplete) is raised when PreRender is raised no
		// matter where the control is placed on the page
		private ClientScriptManager clientScriptManager;
		internal ClientScriptManager ClientScript
		{
			get
			{
				// Created on first use and kept afterwards, so every registration from this
				// control goes to one manager.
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
			// PreRenderComplete fires after every control's PreRender, so script registration in
			// the handler sees the final state of the whole page.
			this.Page.PreRenderComplete += new EventHandler(this.Page_PreRenderComplete);
			// Registering makes the page call LoadPostData even when no posted field carries this
			// control's own UniqueID, as with composite child inputs.
			if (this is IPostBackDataHandler)
				Page.RegisterRequiresPostBack(this);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if (Page != null)
				Page.VerifyRenderingInServerForm(this); 
			// Outside the designer, an unlicensed control writes only the notice and skips its
			// children.
			if (!DesignMode && !IsLicensed)
			{
				writer.Write(LicenseNotice);
				return;
			}
			base.Render(writer);
		}

		protected virtual void Page_PreRenderComplete(object sender, EventArgs e)
		{
			if (!DesignMode && !IsDownLevel && IsLicensed)
			{
				ClientScript.RegisterClientScriptInclude("NorriTro.WebControls.Scripts.elroria.js");
				// The culture script uses one shared key. The init script's key includes ClientID,
				// so each instance registers its own.
				ClientScript.RegisterStartupScript(ClientScriptManager.CultureVariableName, ClientCultureObjectScript);
				ClientScript.RegisterStartupScript(ClientID + "_Init", ClientInitializationScript);
				ClientScript.RenderScripts();
			}
		}
		/// <summary>
		/// Subclasses override these to supply script text; the base returns empty strings.
		/// </summary>
		protected virtual string ClientInitializationScript{get {return string.Empty;}}
		protected virtual string ClientClickScript{get {return string.Empty;}}
		protected virtual string ClientCultureObjectScript{get {return string.Empty;}}

		#region Licence
		private const string LicenseNotice = "<span class=\"bdpLicenseNotice\">NorriTro.WebControls: no valid license key for this server.</span>";

		/// <summary>
		/// Gets a value indicating whether the controls may render: on a local request, or with a key in appSettings
		/// "NorriTro.WebControls.LicenseKey" that LicenseManager accepts (a key it cannot read is refused).
		/// </summary>
		private static bool IsLicensed
		{
			get
			{
				try
				{
					return Helpers.IsLocalHost || LicenseManager.CheckKey(
						System.Configuration.ConfigurationManager.AppSettings["NorriTro.WebControls.LicenseKey"]);
				}
				catch
				{
					return false;
				}
			}
		}
		#endregion

	}
}
