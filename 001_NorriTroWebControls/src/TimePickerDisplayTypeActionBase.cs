using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NorriTro.WebControls
{
	/// <summary>
	/// Summary description for TimePickerDisplayTypeActionBase.
	/// </summary>
	internal abstract class TimePickerDisplayTypeActionBase
	{
		public abstract string InputJavaScriptArgs{get;}
		public abstract void CreateChildControls();
		public abstract void BindInputControls();
		public abstract void SetChildProperties();
		public abstract bool LoadPostData(NameValueCollection postCollection);
		private TimePicker baseControl;

		/// <summary>
		/// Each display strategy serves one TimePicker and builds its inputs into that picker's
		/// Controls.
		/// </summary>
		protected TimePickerDisplayTypeActionBase( TimePicker baseControl)
		{
			BaseControl = baseControl;
		}

		protected TimePicker BaseControl
		{
			get { return baseControl; }
			set { baseControl = value; }
		}
		// Can not override WebControl.PreRender.
		protected void PreRenderInput( WebControl webControl, Style timePartStyle)
		{
			if( webControl is TextBox)
			{
				((TextBox)webControl).AutoPostBack = BaseControl.AutoPostBack;
				((TextBox)webControl).ReadOnly = BaseControl.ReadOnly;
			}

			if (webControl is DropDownList)
			{
				((DropDownList)webControl).AutoPostBack = BaseControl.AutoPostBack;
			}
			// Called during the picker's prerender, so the inputs reflect the picker's current
			// AutoPostBack, Enabled, ToolTip and TabIndex.
			webControl.ApplyStyle( MergeWithInputStyle( timePartStyle));
			webControl.Enabled = BaseControl.Enabled;
			webControl.ToolTip = BaseControl.ToolTip;
			webControl.TabIndex = BaseControl.TabIndex;
		}

		// Can not override WebControl.PreRender.
		protected void PreRenderInput( WebControl webControl)
		{
			PreRenderInput( webControl, null);
		}

		// Merge is performed after PreRender, so styles are merged in all child controls' PreRender methods.
		protected Style MergeWithInputStyle( Style style)
		{
			// A fresh Style leaves both source styles untouched. MergeWith copies only properties
			// not already set, so where both set a value, the part style wins over InputStyle.
			Style result = new Style();
			// Cascade input style to sub style.
			if(style != null)
			    result.MergeWith(style);
			// control input style overrides
			result.MergeWith( BaseControl.InputStyle);
			return result;
		}

	}
}
