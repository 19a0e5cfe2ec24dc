/*
 * Turns a Style into the CSS class and inline style text a control would render, so both are
 * available as plain strings. It also renders whole controls to HTML strings.
 */
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.ComponentModel;
using System.IO;
using System.Reflection;

namespace NorriTro.WebControls
{
    internal class JavaScriptStyle
    {
		private string cssClass;
        private string style;

		public string CssClass
		{
			get { return cssClass; }
		}

		public string Style
		{
			get { return style; }
		}

        public JavaScriptStyle(Page page, Style style, WebControl webControl)
        {
            // ApplyStyle copies the style's set values onto the control, so the values read next
            // reflect that style merged with the control's existing settings.
            webControl.ApplyStyle(style);

            // The class and style attributes that the control renders (Page.ParseControl does not compile under Mono).
            this.cssClass = webControl.CssClass;
            this.style = webControl.ControlStyle.GetStyleAttributes(page).Value;
        }

		public static string RenderControlToString(System.Web.UI.Control control)
		{
			// The invariant culture keeps formatting in the rendered markup independent of the
			// server's culture.
			StringWriter writer = new StringWriter(new StringBuilder(), System.Globalization.CultureInfo.InvariantCulture);
			HtmlTextWriter htmlWriter = new HtmlTextWriter(writer);
			control.RenderControl(htmlWriter);
			return writer.ToString();
		}

    }
}
