using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NorriTro.WebControls
{
	/// <summary>
	/// Web control for entering a time of day in one or several text boxes or drop-down lists, as DisplayType says.
	/// </summary>
	[Designer(typeof(TimePickerDesigner))]
	[ValidationProperty("SelectedValue")]
	[DefaultProperty("SelectedTime")]
	[Description("Web control for entering a time of day in one or several text boxes or drop-down lists.")]
	[ToolboxData("<{0}:TimePicker runat=\"server\"></{0}:TimePicker>")]
	public class TimePicker : BDPControl, IPostBackDataHandler
	{
		#region Instance Variables
		private TimePickerDisplayTypeActionBase display;
		private bool isTime = true;
		private ListItemCollection items;
		private Style inputStyle;
		private Style hourStyle;
		private Style minuteStyle;
		private Style secondStyle;
		private Style designatorStyle;
		#endregion

		#region Properties

		#region Format
		/// <summary>
		/// Gets or sets the .NET time pattern of the time: "t" for the culture's ShortTimePattern, "T" for its LongTimePattern, or a custom pattern.
		/// </summary>
		[DefaultValue("t")]
		[Category("Appearance")]
		[Description("Gets or sets the .NET time pattern of the time: \"t\" for the culture's ShortTimePattern, \"T\" for its LongTimePattern, or a custom pattern.")]
		public string TimeFormat
		{
			get
			{
				object o = ViewState["TimeFormat"];
				return ((o == null) ? "t" : (string)o);
			}
			set
			{
				ViewState["TimeFormat"] = value;
				ChildControlsCreated = false;
			}
		}

		/// <summary>
		/// Gets the TimeFormat with "t" and "T" expanded to the patterns of FormatInfo.
		/// </summary>
		[Browsable(false)]
		[Description("Gets the TimeFormat with \"t\" and \"T\" expanded to the patterns of FormatInfo.")]
		public string ExpandedTimeFormat
		{
			get
			{
				if (TimeFormat == "t")
					return FormatInfo.ShortTimePattern;
				if (TimeFormat == "T")
					return FormatInfo.LongTimePattern;
				return TimeFormat;
			}
		}

		/// <summary>
		/// Gets the date and time formats of the current culture.
		/// </summary>
		[Browsable(false)]
		[Description("Gets the date and time formats of the current culture.")]
		public DateTimeFormatInfo FormatInfo
		{
			get { return CultureInfo.CurrentCulture.DateTimeFormat; }
		}

		/// <summary>
		/// Gets or sets the combination of inputs that is displayed.
		/// </summary>
		[DefaultValue(TimePickerDisplayType.SingleDropDownList)]
		[Category("Appearance")]
		[Description("Gets or sets the combination of inputs that is displayed.")]
		public TimePickerDisplayType DisplayType
		{
			get
			{
				object o = ViewState["DisplayType"];
				return ((o == null) ? TimePickerDisplayType.SingleDropDownList : (TimePickerDisplayType)o);
			}
			set
			{
				ViewState["DisplayType"] = value;
				ChildControlsCreated = false;
			}
		}

		/// <summary>
		/// Gets or sets the text shown when no time is selected; "{0}" in it stands for the time format (or the format of each part).
		/// </summary>
		[DefaultValue("")]
		[Category("Appearance")]
		[Description("Gets or sets the text shown when no time is selected; \"{0}\" in it stands for the time format (or the format of each part).")]
		public string NullTimeText
		{
			get
			{
				object o = ViewState["NullTimeText"];
				return ((o == null) ? string.Empty : (string)o);
			}
			set { ViewState["NullTimeText"] = value; }
		}
		#endregion

		#region Value
		/// <summary>
		/// Gets or sets the selected time of day; TimeSpan.MinValue when no time is selected.
		/// </summary>
		[Bindable(true)]
		[Category("Behavior")]
		[Themeable(false)]
		[Description("Gets or sets the selected time of day; TimeSpan.MinValue when no time is selected.")]
		public TimeSpan SelectedTime
		{
			get
			{
				object o = ViewState["SelectedTime"];
				return ((o == null) ? TimeSpan.MinValue : (TimeSpan)o);
			}
			set { ViewState["SelectedTime"] = value; }
		}

		/// <summary>
		/// Gets or sets the selected time as a text in ExpandedTimeFormat; empty when no time is selected.
		/// </summary>
		[Browsable(false)]
		[Themeable(false)]
		[Description("Gets or sets the selected time as a text in ExpandedTimeFormat; empty when no time is selected.")]
		public string SelectedValue
		{
			get { return IsNull ? string.Empty : new DateTime(SelectedTime.Ticks).ToString(ExpandedTimeFormat, FormatInfo); }
			set
			{
				SelectedTime = Helpers.IsNullOrEmpty(value) ? TimeSpan.MinValue
					: DateTime.ParseExact(value, ExpandedTimeFormat, FormatInfo).TimeOfDay;
			}
		}

		/// <summary>
		/// Gets a value indicating whether no time is selected.
		/// </summary>
		[Browsable(false)]
		[Description("Gets a value indicating whether no time is selected.")]
		public bool IsNull
		{
			get { return SelectedTime == TimeSpan.MinValue; }
		}

		/// <summary>
		/// Gets a value indicating whether the posted input was empty or a valid time.
		/// </summary>
		[Browsable(false)]
		[Description("Gets a value indicating whether the posted input was empty or a valid time.")]
		public bool IsTime
		{
			get { return isTime; }
		}

		internal void SetIsTime(bool value)
		{
			isTime = value;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the drop-down lists offer an entry for no time.
		/// </summary>
		[DefaultValue(false)]
		[Category("Behavior")]
		[Description("Gets or sets a value indicating whether the drop-down lists offer an entry for no time.")]
		public bool Nullable
		{
			get
			{
				object o = ViewState["Nullable"];
				return ((o == null) ? false : (bool)o);
			}
			set { ViewState["Nullable"] = value; }
		}
		#endregion

		#region Lists
		/// <summary>
		/// Gets or sets the earliest time listed by the drop-down lists; TimeSpan.MinValue for midnight.
		/// </summary>
		[Category("Behavior")]
		[Description("Gets or sets the earliest time listed by the drop-down lists; TimeSpan.MinValue for midnight.")]
		public TimeSpan MinimumTime
		{
			get
			{
				object o = ViewState["MinimumTime"];
				return ((o == null) ? TimeSpan.MinValue : (TimeSpan)o);
			}
			set { ViewState["MinimumTime"] = value; }
		}

		/// <summary>
		/// Gets or sets the time up to which the drop-down lists list times; TimeSpan.MaxValue for the end of the day.
		/// </summary>
		[Category("Behavior")]
		[Description("Gets or sets the time up to which the drop-down lists list times; TimeSpan.MaxValue for the end of the day.")]
		public TimeSpan MaximumTime
		{
			get
			{
				object o = ViewState["MaximumTime"];
				return ((o == null) ? TimeSpan.MaxValue : (TimeSpan)o);
			}
			set { ViewState["MaximumTime"] = value; }
		}

		/// <summary>
		/// Gets or sets the hours between two listed times; -1 for the display type's default.
		/// </summary>
		[DefaultValue(-1)]
		[Category("Behavior")]
		[Description("Gets or sets the hours between two listed times; -1 for the display type's default.")]
		public int HourIncrement
		{
			get
			{
				object o = ViewState["HourIncrement"];
				return ((o == null) ? -1 : (int)o);
			}
			set { ViewState["HourIncrement"] = value; }
		}

		/// <summary>
		/// Gets or sets the minutes between two listed times; -1 for the display type's default.
		/// </summary>
		[DefaultValue(-1)]
		[Category("Behavior")]
		[Description("Gets or sets the minutes between two listed times; -1 for the display type's default.")]
		public int MinuteIncrement
		{
			get
			{
				object o = ViewState["MinuteIncrement"];
				return ((o == null) ? -1 : (int)o);
			}
			set { ViewState["MinuteIncrement"] = value; }
		}

		/// <summary>
		/// Gets or sets the seconds between two listed times; -1 for the display type's default.
		/// </summary>
		[DefaultValue(-1)]
		[Category("Behavior")]
		[Description("Gets or sets the seconds between two listed times; -1 for the display type's default.")]
		public int SecondIncrement
		{
			get
			{
				object o = ViewState["SecondIncrement"];
				return ((o == null) ? -1 : (int)o);
			}
			set { ViewState["SecondIncrement"] = value; }
		}

		/// <summary>
		/// Gets the times that the single drop-down list offers instead of the incremented ones.
		/// </summary>
		[Category("Behavior")]
		[Description("Gets the times that the single drop-down list offers instead of the incremented ones.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ListItemCollection Items
		{
			get
			{
				if (items == null)
					items = new ListItemCollection();
				return items;
			}
		}
		#endregion

		#region Behavior
		/// <summary>
		/// Gets or sets a value indicating whether a change of the inputs posts the page back.
		/// </summary>
		[DefaultValue(false)]
		[Category("Behavior")]
		[Description("Gets or sets a value indicating whether a change of the inputs posts the page back.")]
		public bool AutoPostBack
		{
			get
			{
				object o = ViewState["AutoPostBack"];
				return ((o == null) ? false : (bool)o);
			}
			set { ViewState["AutoPostBack"] = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the text boxes are read-only.
		/// </summary>
		[DefaultValue(false)]
		[Category("Behavior")]
		[Description("Gets or sets a value indicating whether the text boxes are read-only.")]
		public bool ReadOnly
		{
			get
			{
				object o = ViewState["ReadOnly"];
				return ((o == null) ? false : (bool)o);
			}
			set { ViewState["ReadOnly"] = value; }
		}
		#endregion

		#region Styles
		/// <summary>
		/// Gets the style of every input.
		/// </summary>
		[Category("Style")]
		[Description("Gets the style of every input.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Style InputStyle
		{
			get { return GetStyle(ref inputStyle); }
		}

		/// <summary>
		/// Gets the style of the hour input.
		/// </summary>
		[Category("Style")]
		[Description("Gets the style of the hour input.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Style HourStyle
		{
			get { return GetStyle(ref hourStyle); }
		}

		/// <summary>
		/// Gets the style of the minute input.
		/// </summary>
		[Category("Style")]
		[Description("Gets the style of the minute input.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Style MinuteStyle
		{
			get { return GetStyle(ref minuteStyle); }
		}

		/// <summary>
		/// Gets the style of the second input.
		/// </summary>
		[Category("Style")]
		[Description("Gets the style of the second input.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Style SecondStyle
		{
			get { return GetStyle(ref secondStyle); }
		}

		/// <summary>
		/// Gets the style of the AM/PM designator input.
		/// </summary>
		[Category("Style")]
		[Description("Gets the style of the AM/PM designator input.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Style DesignatorStyle
		{
			get { return GetStyle(ref designatorStyle); }
		}

		private static Style GetStyle(ref Style style)
		{
			if (style == null)
				style = new Style();
			return style;
		}
		#endregion

		#endregion

		#region Render
		/// <summary>
		/// Creates the inputs of the display type.
		/// </summary>
		protected override void CreateChildControls()
		{
			display = TimePickerDisplayTypeActionFactory.CreateInstance(this);
			display.CreateChildControls();
		}

		/// <summary>
		/// Lets the display type set its inputs from the selected time, then renders them.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			EnsureChildControls();
			display.SetChildProperties();
			base.Render(writer);
		}

		/// <summary>
		/// Gets the script that creates the client object.
		/// </summary>
		protected override string ClientInitializationScript
		{
			get
			{
				EnsureChildControls();
				return ClientScriptManager.BuildObjectScript(ClientID, "TimePicker", display.InputJavaScriptArgs
					+ " timeFormat:" + ClientScriptManager.Quote(ExpandedTimeFormat)
					+ ", nullTimeText:" + ClientScriptManager.Quote(NullTimeText)
					+ ", culture:" + ClientScriptManager.CultureVariableName);
			}
		}

		/// <summary>
		/// Gets the script that creates the client object of the current culture.
		/// </summary>
		protected override string ClientCultureObjectScript
		{
			get { return ClientScriptManager.BuildCultureObjectScript(); }
		}
		#endregion

		#region Postback Handling
		/// <summary>
		/// Reads the posted inputs through the display type.
		/// </summary>
		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			EnsureChildControls();
			return display.LoadPostData(postCollection);
		}

		/// <summary>
		/// Raises no event: the TimePicker has no change event.
		/// </summary>
		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
		}
		#endregion
	}
}
