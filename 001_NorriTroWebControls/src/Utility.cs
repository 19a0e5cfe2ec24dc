namespace NorriTro.WebControls {
	using System;
	using System.Globalization;
	using System.IO;
	using System.Reflection;
	using System.Text.RegularExpressions;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;

	/// <summary>
	/// Provides common utility methods used by BasicDatePicker and BDPLite.
	/// </summary>
	internal class Utility {
		/// <summary>
		/// The {0} is filled with String.Format, so literal braces added to these tags must be
		/// doubled. Braces inside the inserted content are unaffected.
		/// </summary>
		internal static string InlineJavaScriptTag = "<script type=\"text/javascript\"><!--\n{0}\n//--></script>";
		internal static string LinkedJavaScriptTag = "<script type=\"text/javascript\" src=\"{0}\"></script>";
		internal static string InlineCssTag = "<style type=\"text/css\"><!--\n{0}\n--></style>";

		/// <summary>
		/// Prevent creation of new instance.
		/// </summary>
		private Utility() {}

		#region Client Side Scripts

		/// <summary>
		/// Registers inline client scripts for BasicDatePicker and BDPLite.
		/// </summary>
		/// <param name="control">The owner control.</param>
		/// <param name="key">The key for register the client block.</param>
		/// <param name="script">The client script.</param>
		public static void RegisterInlineJavaScriptFromString(Control control, string key, string script) {
			RegisterClientBlock( control, key, InlineJavaScriptTag, script, false, false );
		}

		/// <summary>
		/// Registers inline startup client scripts for BasicDatePicker and BDPLite.
		/// </summary>
		/// <param name="control">The owner control.</param>
		/// <param name="key">The key for register the client block.</param>
		/// <param name="fileName">The client script file name.</param>
		public static void RegisterInlineStartUpJavaScriptFromResource(Control control, string key, string fileName) {
			RegisterClientBlock( control, key, InlineJavaScriptTag, fileName, true, true );
		}

		/// <summary>
		/// Registers inline startup client scripts for BasicDatePicker and BDPLite.
		/// </summary>
		/// <param name="control">The owner control.</param>
		/// <param name="key">The key for register the client block.</param>
		/// <param name="script">The client script.</param>
		public static void RegisterInlineStartUpJavaScriptFromString(Control control, string key, string script) {
			RegisterClientBlock( control, key, InlineJavaScriptTag, script, false, true );
		}

		/// <summary>
		/// Registers inline client scripts for BasicDatePicker and BDPLite.
		/// </summary>
		/// <param name="control">The owner control.</param>
		/// <param name="key">The key for register the client block.</param>
		/// <param name="fileName">The client script file name.</param>
		public static void RegisterInlineJavaScriptFromResource(Control control, string key, string fileName) {
			RegisterClientBlock( control, key, InlineJavaScriptTag, fileName, true, false );
		}

		/// <summary>
		/// Registers linked client scripts for BasicDatePicker and BDPLite.
		/// </summary>
		/// <param name="control">The owner control.</param>
		/// <param name="key">The key for register the client block.</param>
		/// <param name="src">The client script src.</param>
		public static void RegisterLinkedJavaScript(Control control, string key, string src) {
			RegisterClientBlock( control, key, LinkedJavaScriptTag, src, false, false );
		}

		/// <summary>
		/// Registers inline style for BasicDatePicker and BDPLite.
		/// </summary>
		/// <param name="control">The owner control.</param>
		/// <param name="key">The key for register the client block.</param>
		/// <param name="css">The client side style.</param>
		public static void RegisterInlineCssFromString(Control control, string key, string css) {
			RegisterClientBlock( control, key, InlineCssTag, css, false, false);
		}

		/// <summary>
		/// Registers inline style for BasicDatePicker and BDPLite.
		/// </summary>
		/// <param name="control">The owner control.</param>
		/// <param name="key">The key for register the client block.</param>
		/// <param name="fileName">The client side style file name.</param>
		public static void RegisterInlineCssFromResource(Control control, string key, string fileName) {
			RegisterClientBlock( control, key, InlineCssTag, fileName, true, false );
		}

		/// <summary>
		/// Registers client scripts for BasicDatePicker and BDPLite.
		/// </summary>
		/// <param name="control">The owner control.</param>
		/// <param name="key">The key for register the client block.</param>
		/// <param name="tag">The format tag for the client script.</param>
		/// <param name="stringOrFileName">The string or filename for the client scripts.</param>
		/// <param name="isResource">Specifies whether it is a file or a string.</param>
		/// <param name="isStartUp">Specifies whether registered as StartUp scripts.</param>
		private static void RegisterClientBlock(Control control, string key, string tag, string stringOrFileName, bool isResource, bool isStartUp) {
			Type controlType;
			// Any control that is not a BasicDatePicker is treated as BDPLite. That type picks
			// both the resource scope and the key prefix.
			if (control is BasicDatePicker) controlType = typeof (BasicDatePicker);
			else							controlType = typeof (BDPLite);

			Page page = control.Page;
			string script = (isResource) ? GetResourceAsString(controlType, stringOrFileName) : stringOrFileName;

			// The prefix keeps equal keys from the two control types apart. Per page only the
			// first block registered under a key is emitted.
			key = controlType.FullName + key;
			if (isStartUp) {
				if (!page.IsStartupScriptRegistered(key))
					page.RegisterStartupScript(key, String.Format(CultureInfo.InvariantCulture, tag, script));
			}
			else {
				if (!page.IsClientScriptBlockRegistered(key))
					page.RegisterClientScriptBlock(key, String.Format(CultureInfo.InvariantCulture, tag, script));
			}
		}
		
		/// <summary>
		/// Gets resource file content as string
		/// </summary>
		/// <param name="controlType">The control's type as the containing assembly</param>
		/// <param name="fileName">The resouce file name.</param>
		/// <returns>Resouce file content as string.</returns>
		private static string GetResourceAsString(Type controlType, string fileName) {
			string content = string.Empty;
			// The resource name is scoped by the namespace of controlType. A missing resource
			// gives a null stream, and the StreamReader constructor then throws.
			using(StreamReader reader = new StreamReader( controlType.Assembly.GetManifestResourceStream(controlType, fileName) )) {
				content = reader.ReadToEnd();
			}
			// Tabs and carriage returns go first, so every line ends in "\n". String and
			// line-comment matching below both stop there.
			content = content.Replace("\t", "");
			content = content.Replace("\r", "");
			content = Regex.Replace(content, @"(""(\\.|[^""\\\n])*""|'(\\.|[^'\\\n])*')|(/\*([^*]|[\r\n]|(\*+([^*/]|[\r\n])))*\*+/)|(//.*)", new MatchEvaluator(CommentMatch));
			// Newlines go last, after line comments are gone. Statements in resource scripts must
			// therefore end with semicolons: "a=1\nb=2" would become "a=1b=2".
			content = content.Replace("\n", "");
			return content;
		}

		/// <summary>
		/// The evaluator which removes client comments.
		/// </summary>
		/// <param name="m">The Match object.</param>
		/// <returns>Wheter to replace with empty string or not.</returns>
		private static string CommentMatch(Match m) {
			if (m.Groups[1].Success) return m.ToString(); // a string literal stays as it is
			// Only a block comment at the very start of the content, such as a header, survives.
			// Every other comment is removed.
			return (m.Index == 0 && m.ToString().StartsWith("/*")) ? m.ToString() : "";
		}

		#endregion

		#region Common Utility

		/// <summary>
		/// Parses url and resolves with virtual path.
		/// </summary>
		/// <param name="control">The owner control of the url.</param>
		/// <param name="url">The url to be parsed.</param>
		/// <returns>The parsed url.</returns>
		public static string ParseUrl(Control control, string url) {
			string parseUrl;
			// Only "~/" followed by more text is resolved. "~/" alone, null and any other url are
			// returned unchanged.
			if (url != null && url.Length > 2 && url.Substring(0, 2) == "~/" )
				parseUrl = control.ResolveUrl(url);
			else
				parseUrl = url;
			return parseUrl;
		}

		/// <summary>
		/// Merges a collection of styles to a default style.
		/// </summary>
		/// <param name="page">Reference to the current page.</param>
		/// <param name="jsVarName">The JavaScript property name for the merged style.</param>
		/// <param name="defaultStyle">The style object contains the default style.</param>
		/// <param name="webControl">The WebControl contains style properties.</param>
		/// <param name="styles">The collection of styles to be merges.</param>
		/// <returns>The JavaScript fragment holding the merged style and CSS class.</returns>
		public static string MergeStylesAndCssClasses(Page page, string jsVarName, Style defaultStyle, WebControl webControl, params Style[] styles) {
			// This mutates defaultStyle. MergeWith copies only properties not already set, so
			// defaultStyle's own values win, then earlier styles over later ones.
			foreach (Style style in styles) {
				defaultStyle.CssClass += " " + style.CssClass;
				defaultStyle.MergeWith(style);
			}
			// Concatenation leaves stray spaces, so " a  b " becomes "a b".
			defaultStyle.CssClass = Regex.Replace(defaultStyle.CssClass.Trim(), " {2,}", " ");
			
			JavaScriptStyle jsStyle = new JavaScriptStyle(page, defaultStyle, webControl);
			// The result ends with a comma so it can sit among other members of a JavaScript
			// object literal.
			string script = jsVarName + ":\"" + jsStyle.Style + "\",";
			script += jsVarName + "CssClass:\"" + jsStyle.CssClass + "\",";
			return script;
		}

		/// <summary>
		/// Sets the selected value for a DropDownList
		/// </summary>
		/// <param name="control">The DropDownList owner.</param>
		/// <param name="value">The selected value.</param>
		public static void SetDropDownListsSelectedValue(DropDownList control, string value) {
			// The selection is cleared first so at most one item ends up selected. An inserted
			// value is not selected, but with nothing selected the list shows its first item,
			// which is that value.
			control.SelectedIndex = -1;
			ListItem item = control.Items.FindByValue(value);
			if (item != null) {
				item.Selected = true;
			}
			else {
				control.Items.Insert(0, value);
			}
		}

		/// <summary>
		/// Binds the DropDownList to use as designator(AM/PM) input.
		/// </summary>
		/// <param name="control">The DropDownList owner.</param>
		/// <param name="token">The caller token, decides the style of the DropDownList(cycle or not).</param>
		public static void BindDesignatorInput(DropDownList control, string token) {
			control.Items.Clear();
			string amDesignator = System.Globalization.DateTimeFormatInfo.CurrentInfo.AMDesignator;
			string pmDesignator = System.Globalization.DateTimeFormatInfo.CurrentInfo.PMDesignator;
			// A token longer than one character, such as "tt", keeps the full designators. A
			// single-character token cuts "AM"/"PM" to "A"/"P". An empty designator stays empty so
			// Substring is never called on it.
			bool fullDesignator = token.Length > 1;
			string am = (fullDesignator || amDesignator.Length == 0) ? amDesignator : amDesignator.Substring(0, 1);
			string pm = (fullDesignator || pmDesignator.Length == 0) ? pmDesignator : pmDesignator.Substring(0, 1); 
			control.Items.Add(am);
			control.Items.Add(pm);
		}
		#endregion
	}
}
