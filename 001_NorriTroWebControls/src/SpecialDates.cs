using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Globalization;
using System.Web.UI.Design;

namespace NorriTro.WebControls
{
	/// <summary>
	/// Web control that holds a collection of SpecialDate objects. Can be used in conjunction with other date controls like BasicDatePicker by setting the BasicDatePicker.SpecialDatesID property.
	/// </summary>
    [Designer(typeof(SpecialDatesDesigner))]
	[Description("Web control that holds a collection of SpecialDate objects. Can be used in conjunction with other date controls like BasicDatePicker by setting the BasicDatePicker.SpecialDatesID property.")]
	[ToolboxData("<{0}:SpecialDates runat=\"server\"></{0}:SpecialDates>")]
	[ToolboxBitmap(typeof(SpecialDates), "Resources.SpecialDates.bmp")]
	public class SpecialDates : BDPControl
	{
		#region Instance Variables
		private SpecialDateCollection _Dates;
		#endregion

        /// <summary>
        /// Creates a new SpecialDates instance.
        /// </summary>
        [Description("Creates a new SpecialDates instance.")]
		public SpecialDates() : base() {}

        /// <summary>
        /// Creates a new SpecialDates instance.
        /// </summary>
        [Description("Creates a new SpecialDates instance.")]
        public SpecialDates(DateTime[] dates)
            : base()
        {
            // dates must not be null. Each DateTime gets its own SpecialDate with default text and
            // style.
            foreach (DateTime d in dates)
            {
                Dates.Add(new SpecialDate(d));
            }

        }

		#region Properties

		/// <summary>
		/// Gets the SpecialDateCollection of SpecialDate objects.
		/// </summary>
		[Description("Gets the SpecialDateCollection of SpecialDate objects.")]
		public SpecialDateCollection Dates
		{
			get 
			{
                // The collection is created on first access, so Dates is never null when read
                // through this property.
                if (_Dates == null) { _Dates = new SpecialDateCollection(); }
				return _Dates;
			}

		}
		#endregion

		#region View State
		/// <summary>
		/// Starts tracking the view state of the control and of its dates.
		/// </summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();
			// The collection starts tracking after the control, so dates added from here on are
			// saved.
			Dates.TrackViewState();
		}

		/// <summary>
		/// Saves the view state of the control and of its dates, so that dates added in code survive a postback.
		/// </summary>
		protected override object SaveViewState()
		{
			object baseState = base.SaveViewState();
			object datesState = Dates.SaveViewState();
			// First holds the control's state and Second the collection's. LoadViewState reads
			// them in this order.
			return (baseState == null && datesState == null) ? null : new Pair(baseState, datesState);
		}

		/// <summary>
		/// Restores the view state of the control and of its dates.
		/// </summary>
		protected override void LoadViewState(object savedState)
		{
			// A null value means SaveViewState had nothing to store.
			if (savedState != null)
			{
				Pair state = (Pair)savedState;
				base.LoadViewState(state.First);
				Dates.LoadViewState(state.Second);
			}
		}
		#endregion

		#region Render
		/// <summary>
		/// Gets the client side script for initalization.
		/// </summary>
		/// <value>The client side script for initalization.</value>
		protected override string ClientInitializationScript
		{
			get
			{
				// {0} is filled by String.Format below, which is why the object-literal braces in
				// the item template are doubled.
				string js = "var " + ClientID + " = new Elroria.SpecialDates({0});";
				StringBuilder sb = new StringBuilder();

                if (Dates != null)
                {

				    for (int i=0; i<Dates.Count; i++)
				    {

					    SpecialDate sd = Dates[i];

					    if (i != 0) { sb.Append(", "); }

					    // Each date gets bold text and the class "bdpSpecialDate" plus its own
					    // class, e.g. "bdpSpecialDate holiday". MergeWith then adds only the
					    // values of the date's style that are not already set here.
					    Style s = new Style();
					    s.Font.Bold = true;
					    s.CssClass = "bdpSpecialDate";
					    if (sd.Style.CssClass.Length > 0)
					        s.CssClass += " " + sd.Style.CssClass;
					    s.MergeWith(sd.Style);
					    JavaScriptStyle jss = new JavaScriptStyle(Page, s, new TableCell());

					    string ja = "new Elroria.SpecialDate({{cssClass:\"{0}\", style:\"{1}\", date:new Date({2}, {3}, {4}), text:\"{5}\", value:\"{6}\", selectable:{7}, onclick:\"{8}\"}})";
                        // Month is made 0-based for the JavaScript Date constructor, so March
                        // becomes 2. Text, value and handler are JavaScript-encoded because they
                        // sit inside double quotes. Selectable is lowercased to "true" or "false".
                        ja = String.Format(CultureInfo.InvariantCulture,
                            ja,
                            jss.CssClass,
                            jss.Style,
                            sd.Date.Year.ToString(),
                            Convert.ToString(sd.Date.Month - 1), // 0 based!!
                            sd.Date.Day.ToString(),                        
                            HttpUtility.JavaScriptStringEncode(sd.Text),
                            HttpUtility.JavaScriptStringEncode(sd.Value),
                            sd.Selectable.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture),
                            HttpUtility.JavaScriptStringEncode(sd.ClientSpecialDateClickFunction));
					    sb.Append(ja);
                    }

				}

				// With no dates this yields "new Array()".
				string arg = "new Array(" + sb.ToString() + ")";

                return String.Format(CultureInfo.InvariantCulture, js, arg);
			}
		}

		/// <summary>
		/// Renders the client side script for initalization.
		/// </summary>
		protected override void Page_PreRenderComplete(object sender, EventArgs e)
		{
			if (!DesignMode)
			{
				RegisterScripts();

				// During an ASP.NET AJAX partial render the init script is also registered as a
				// startup script.
				if (BrowserCaps.IsASPNETAJAXPartialRender)
					ClientScript.RegisterStartupScript(ClientID + "_Init", ClientInitializationScript);

				ClientScript.RenderScripts();
			}
		}


		/// <summary>
		/// Renders the control on the client.
		/// </summary>
		/// <param name="writer">The <see cref="T:System.Web.UI.HtmlTextWriter"></see> object that receives the control content.</param>
		protected override void Render(HtmlTextWriter writer)
		{
			if (!DesignMode)
			{
				// The script is added as a child so base.Render writes it out. The commented CDATA
				// markers keep the block valid XHTML while JavaScript ignores them.
				LiteralControl script = new LiteralControl(
                    String.Format("<script type=\"text/javascript\">\n//<![CDATA[\n{0}\n//]]>\n</script>", ClientInitializationScript));
                Controls.Add(script);
			}

			base.Render (writer);
		} // Render


		private void RegisterScripts()
		{
			ClientScript.RegisterClientScriptInclude("NorriTro.WebControls.Scripts.elroria.js");
			ClientScript.RegisterClientScriptInclude("NorriTro.WebControls.Scripts.specialdates.js");
		}
		#endregion

	}
}
