using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.Reflection;
using System.Web;
using System.Web.UI;

namespace NorriTro.WebControls
{
	/// <summary>
	/// Collects the client scripts of a control and hands them to the page: through the page's ClientScript,
	/// or through the ASP.NET AJAX ScriptManager when the page renders partially.
	/// </summary>
	internal class ClientScriptManager
	{
		#region Variables
		private static readonly Type scriptManagerType = Type.GetType("System.Web.UI.ScriptManager, System.Web.Extensions, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
		private Control control;
		private ArrayList includes = new ArrayList();
		private OrderedDictionary startupScripts = new OrderedDictionary();
		#endregion

		/// <summary>
		/// Creates a new ClientScriptManager for the control.
		/// </summary>
		internal ClientScriptManager(Control control)
		{
			this.control = control;
		}

		#region Properties
		/// <summary>
		/// Gets the ASP.NET AJAX ScriptManager of the control's page, or null when the page has none.
		/// </summary>
		internal object MicrosoftAJAXScriptManager
		{
			get { return GetScriptManager(control.Page); }
		}

		/// <summary>
		/// Gets the name of the client variable holding the current culture's object.
		/// </summary>
		internal static string CultureVariableName
		{
			get { return Helpers.BuildCultureVariableName(CultureInfo.CurrentCulture.Name); }
		}
		#endregion

		#region Registration Methods
		/// <summary>
		/// Registers an embedded script, by its resource name, to be included at the top of the form.
		/// </summary>
		internal void RegisterClientScriptInclude(string resourceName)
		{
			if (!includes.Contains(resourceName))
			{
				includes.Add(resourceName);
			}
		}

		/// <summary>
		/// Registers a script to be run at the end of the form.
		/// </summary>
		internal void RegisterStartupScript(string key, string script)
		{
			startupScripts[key] = script;
		}

		/// <summary>
		/// Hands the registered scripts to the page.
		/// </summary>
		internal void RenderScripts()
		{
			bool partialRender = BrowserCaps.IsASPNETAJAXPartialRender;
			foreach (string resourceName in includes)
			{
				if (partialRender)
					InvokeScriptManager("RegisterClientScriptResource", control, typeof(BDPControl), resourceName);
				else
					control.Page.ClientScript.RegisterClientScriptResource(typeof(BDPControl), resourceName);
			}
			foreach (DictionaryEntry script in startupScripts)
			{
				if (partialRender)
					InvokeScriptManager("RegisterStartupScript", control, typeof(BDPControl), script.Key, script.Value, true);
				else
					control.Page.ClientScript.RegisterStartupScript(typeof(BDPControl), (string)script.Key, (string)script.Value, true);
			}
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Gets the ASP.NET AJAX ScriptManager of the page, found by reflection, or null.
		/// </summary>
		internal static object GetScriptManager(Page page)
		{
			if (scriptManagerType == null || page == null)
			{
				return null;
			}
			return InvokeScriptManager("GetCurrent", page);
		}

		private static object InvokeScriptManager(string method, params object[] args)
		{
			return scriptManagerType.InvokeMember(method,
				BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Static, null, null, args);
		}

		/// <summary>
		/// Writes a text as a double-quoted JavaScript string.
		/// </summary>
		internal static string Quote(string text)
		{
			return "\"" + HttpUtility.JavaScriptStringEncode(text) + "\"";
		}

		/// <summary>
		/// Builds the script that creates a client object: var ClientID = new Elroria.type({id:"ClientID", args});
		/// </summary>
		internal static string BuildObjectScript(string clientID, string type, string args)
		{
			return "var " + clientID + " = new Elroria." + type + "({id:" + Quote(clientID) + ", " + args + "});";
		}

		/// <summary>
		/// Builds the script that creates the client object of the current culture's names and designators.
		/// </summary>
		internal static string BuildCultureObjectScript()
		{
			DateTimeFormatInfo info = CultureInfo.CurrentCulture.DateTimeFormat;
			return "var " + CultureVariableName + " = new Elroria.Culture({monthNames:" + BuildArray(info.MonthNames, 12)
				+ ", abbreviatedMonthNames:" + BuildArray(info.AbbreviatedMonthNames, 12)
				+ ", dayNames:" + BuildArray(info.DayNames, 7)
				+ ", abbreviatedDayNames:" + BuildArray(info.AbbreviatedDayNames, 7)
				+ ", firstDayOfWeek:" + ((int)info.FirstDayOfWeek).ToString(CultureInfo.InvariantCulture)
				+ ", amDesignator:" + Quote(info.AMDesignator)
				+ ", pmDesignator:" + Quote(info.PMDesignator)
				+ ", numericDateFormat:" + Quote(BasicDatePicker.NumericDatePattern) + "});";
		}

		private static string BuildArray(string[] names, int count)
		{
			string[] quoted = new string[count];
			for (int i = 0; i < count; i++)
			{
				quoted[i] = Quote(names[i]);
			}
			return "[" + string.Join(",", quoted) + "]";
		}
		#endregion
	}
}
