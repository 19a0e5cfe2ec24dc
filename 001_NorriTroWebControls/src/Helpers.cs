/*
 * Static utilities shared by the picker controls. They merge styles into script property strings
 * and fill and select drop-down items. They also read the current culture's date pattern and AM/PM
 * designators, pull digit runs out of date text, and read server variables of the current request.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using System.Globalization;

namespace NorriTro.WebControls
{
	internal class Helpers
	{
		#region private constructor

		private Helpers() { }

		#endregion

		#region internal static methods
	
		/// <summary>
		/// Style.MergeWith only fills properties the target has not set, so defaultStyle keeps its
		/// own values and the first non-null style to set a property wins; all CSS classes are
		/// concatenated. Results are appended as jsVarName:"value", entries of a script object
		/// literal.
		/// </summary>
		internal static void MergeStylesAndCssClasses(System.Web.UI.Page page, ref StringBuilder sbStyles, ref StringBuilder sbCssClasses, string jsVarName, Style defaultStyle, WebControl webControl, string defaultValue, params Style[] styles)
		{
			string cssClass = string.Empty;	
			foreach (Style style in styles)
			{
				if (style != null)
				{
					cssClass += " " + style.CssClass;
					defaultStyle.MergeWith(style);
				}
			}
			defaultStyle.CssClass = cssClass + " " + defaultStyle.CssClass;
			defaultStyle.CssClass = defaultStyle.CssClass.Trim().Replace("  ", " ");

			JavaScriptStyle js = new JavaScriptStyle(page, defaultStyle, webControl);
			if (!string.IsNullOrEmpty(js.Style))
				sbStyles.Append(jsVarName + ":\"" + js.Style + "\",");
			// The class entry is left out when it equals defaultValue.
			if (!string.IsNullOrEmpty(js.CssClass) && js.CssClass != defaultValue)
				sbCssClasses.Append(jsVarName + ":\"" + js.CssClass + "\",");
		}
		
		internal static void SetDropDownListsSelectedValue(DropDownList control, string value)
		{
			// Any existing selection is cleared first; a value not in the list is inserted as a
			// new first item instead of being selected.
			control.SelectedIndex = -1;
			ListItem li = control.Items.FindByValue(value);

			if (li != null)
				li.Selected = true;
			else
				control.Items.Insert(0, value);
		}

		internal static void BindDesignatorInput(DropDownList control, string token)
		{
			// setup the list items
			control.Items.Clear();

			string amDesignator = DateTimeFormatInfo.CurrentInfo.AMDesignator;
			string pmDesignator = DateTimeFormatInfo.CurrentInfo.PMDesignator;
			// A token such as "tt" gives the full designators and a single "t" gives only their
			// first character; Math.Min keeps Substring from failing on a culture whose designator
			// is empty.
			bool longFormat = token.Length > 1;

			string amValue = longFormat ? amDesignator : amDesignator.Substring(0, Math.Min(1, amDesignator.Length));
			string pmValue = longFormat ? pmDesignator : pmDesignator.Substring(0, Math.Min(1, pmDesignator.Length));
			
			control.Items.Add(amValue);
			control.Items.Add(pmValue);
		}

        //<summary>
        //Determine which order the date should be shown in, based on the standard .Net pattern.
        //May return either "dmy", "mdy", or "ymd".
        //</summary>
        internal static string GetDateElementOrder()
        {
            string dateFormat = DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
            // IndexOf gives -1 for a missing letter. In "yyyy-MM-dd", y at 0 comes before M at 5,
            // so the result is ymd. In "M/d/yyyy", M at 0 comes before d at 2, so the result is
            // mdy. "dd.MM.yyyy" fails both tests, so the result is dmy.
            if (dateFormat.IndexOf('y') < dateFormat.IndexOf('M'))
                return "ymd";
            else if (dateFormat.IndexOf('M') < dateFormat.IndexOf('d'))
                return "mdy";
            else
                return "dmy";
        }

        //<summary>Determine whether a value is null or empty.</summary>
        internal static bool IsNullOrEmpty(string value)
        {
            return value == null || value.Length == 0;
        }

        //<summary>Determine whether a string is numeric.</summary>
        internal static bool IsNumeric(string val)
        {
            string numbers = "1234567890";
            // Only ASCII digits count; an empty string returns true and a null one throws.
            for (int i = 0; i < val.Length; i++)
            {
                if (numbers.IndexOf(val[i]) == -1)
                    return false;
            }
            return true;
        }

        //<summary>
        //Get the int starting at position i in string str, of length at least minlength 
        //and up to maxlength. If no int exists, returns null.
        //</summary>
        internal static string GetInt(string str, int i, int minlength, int maxlength)
        {
            // Tries the longest length first and returns the first all-digit slice; lengths that
            // run past the end are skipped. Example: str "12/5", i 0, min 1, max 4: lengths 4 and
            // 3 include "/" and fail, so length 2 gives "12".
            for (int digits = maxlength; digits >= minlength; digits--)
            {
                if (i + digits <= str.Length)
                {
                    String token = str.Substring(i, digits);
                    if (token.Length < minlength)
                        return null;

                    if (IsNumeric(token))
                        return token;
                }
            }
            return null;
        }

        //<summary>
        //Pad a number with a leading zero to make it two digits long.
        //</summary>
        internal static string PadWithZero(int num)
        {
            // Example: 7 gives "07" and 12 gives "12".
            if (num >= 10)
                return num.ToString(System.Globalization.CultureInfo.InvariantCulture);
            else
                return "0" + num;
        }

		#endregion

		#region Helper Properties
		internal static string BuildCultureVariableName(string cultureName)
		{
			// Hyphens are not allowed in script identifiers, so "en-US" becomes
			// "BDPCulture_en_US".
			return "BDPCulture_" + cultureName.Replace("-", "_");
		}
		#endregion

		#region license checker methods

		internal static string ServerIPAddress
		{
			// Needs a current HTTP request; the value is lowercased with the invariant culture so
			// it can be compared against lowercase text.
			get { return HttpContext.Current.Request.ServerVariables["LOCAL_ADDR"].ToLower(CultureInfo.InvariantCulture); }
		}

		internal static string ServerName
		{
			get { return HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToLower(CultureInfo.InvariantCulture); }
		}

		internal static bool IsLocalHost
		{
			// True when the server address is the IPv4 loopback or the host name is localhost.
			get { return (Helpers.ServerIPAddress == "127.0.0.1" || Helpers.ServerName == "localhost"); }
		}

		#endregion
	}
}
