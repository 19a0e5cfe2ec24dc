using System;
using System.Web;
using System.Web.UI;

namespace NorriTro.WebControls
{
	/// <summary>
	/// Tells what the browser of the current request and the current page support.
	/// </summary>
	internal static class BrowserCaps
	{
		/// <summary>
		/// Gets a value indicating whether the browser cannot run the client script.
		/// Mono reports no ECMAScript version for current browsers, so a browser that names itself "Mozilla/" (as every current one does) counts as up-level.
		/// </summary>
		internal static bool IsDownLevel
		{
			get
			{
				HttpRequest request = HttpContext.Current.Request;
				return request.Browser.EcmaScriptVersion.Major < 1
					&& !(request.UserAgent ?? string.Empty).StartsWith("Mozilla/", StringComparison.Ordinal);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the current page has an ASP.NET AJAX ScriptManager with partial rendering on.
		/// </summary>
		internal static bool IsASPNETAJAXPartialRender
		{
			get
			{
				object scriptManager = ClientScriptManager.GetScriptManager(HttpContext.Current.Handler as Page);
				return scriptManager != null
					&& (bool)scriptManager.GetType().GetProperty("EnablePartialRendering").GetValue(scriptManager, null);
			}
		}
	}
}
