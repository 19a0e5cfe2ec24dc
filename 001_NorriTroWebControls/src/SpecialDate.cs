using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NorriTro.WebControls
{	
	
	/// <summary>
	/// A special day object which can be added to a SpecialDateCollection.
	/// </summary>
	[Description("A special day object which can be added to a SpecialDateCollection.")]
	[ToolboxItem(false)]
	public class SpecialDate : BDPControl, IStateManager
	{
		#region Instance Variables
		private Style _Style;
		#endregion

        /// <summary>
        /// Creates a new SpecialDate instance.
        /// </summary>
        [Description("Creates a new SpecialDate instance.")]
		public SpecialDate() : base() {}

        /// <summary>
        /// Creates a new SpecialDate instance.
        /// </summary>
        [Description("Creates a new SpecialDate instance.")]
        public SpecialDate(DateTime date)
            : base()
        {
            Date = date;
        }

        /// <summary>
        /// Creates a new SpecialDate instance.
        /// </summary>
        [Description("Creates a new SpecialDate instance.")]
        public SpecialDate(DateTime date, string text, bool selectable, string cssClass)
        {
            Date = date;
            Text = text;
            Selectable = selectable;
            // A null or empty class name leaves Style.CssClass unchanged.
            if (cssClass != null && cssClass.Length > 0)
            {
                Style.CssClass = cssClass;
            }
        }

		#region Properties

		#region Displayed Values
        /// <summary>
        /// Gets a collection of text attributes that will be rendered as a style attribute on the outer tag of the Web server control.
        /// </summary>
        [Description("Gets a collection of text attributes that will be rendered as a style attribute on the outer tag of the Web server control.")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style Style
        {
            get
            {
                // Unless a "Style" entry exists in ViewState, the style lives in _Style. It is
                // created on first access and reused after that.
                object s = ViewState["Style"];
                if (s == null && _Style == null) { _Style = new Style(); }
                return ((s == null) ? _Style : (Style)s);
            }
        }

        /// <summary>
        /// Gets or sets the text value.
        /// </summary>
        [DefaultValue("")]
        [Description("Gets or sets the text value.")]
        public string Text
        {
            get
            {
                object s = ViewState["Text"];
                // Unset values fall back to the same defaults the DefaultValue attributes declare:
                // empty strings, DateTime.MinValue, and true for Selectable.
                return ((s == null) ? string.Empty : (string)s);
            }

            set
            {
                ViewState["Text"] = value;
            }
        }

		/// <summary>
		/// Gets or sets the System.DateTime value of the SpecialDate.
		/// </summary>
		[Description("Gets or sets the System.DateTime value of the SpecialDate.")]
        [DefaultValue(typeof(DateTime), "1/1/0001")]
		[TypeConverter(typeof(DateTimeInstanceConverter))]
		public DateTime Date
		{
			get
			{
				object d = ViewState["Date"];
                return ((d == null) ? DateTime.MinValue : (DateTime)d);
			}
			set { ViewState["Date"] = value; }
		}
		#endregion

		#region Behavior
        /// <summary>
        /// Gets or sets the value. Can be used to pass an Id of the SpecialDate object.
        /// </summary>
        [Description("Gets or sets the value. Can be used to pass an Id of the SpecialDate object.")]
        [DefaultValue("")]
        public string Value
        {
            get
            {
                object s = ViewState["Value"];
                return ((s == null) ? string.Empty : (string)s);
            }

            set
            {
                ViewState["Value"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this SpecialDate is selectable.
        /// </summary>
        [DefaultValue(true)]
        [Description("Gets or sets a value indicating whether this SpecialDate is selectable.")]
        public bool Selectable
        {
            get
            {
                object s = ViewState["Selectable"];
                return ((s == null) ? true : (bool)s);
            }

            set
            {
                ViewState["Selectable"] = value;
            }
        }

		/// <summary>
		/// Gets or sets the client special date click function that will be fired when user selects this SpecialDate.
		/// </summary>
		[Description("Gets or sets the client special date click function that will be fired when user selects this SpecialDate.")]
        [DefaultValue("")]
		public string ClientSpecialDateClickFunction
		{
			get
			{
				object s = ViewState["ClientSpecialDateClickFunction"];
				return ((s == null) ? string.Empty : (string)s);
			}

			set 
			{
				ViewState["ClientSpecialDateClickFunction"] = value;
			}
		}
		#endregion

		#endregion

		#region View State
		/// <summary>
		/// Marks the whole state of the SpecialDate, its Style included, to be saved.
		/// </summary>
		internal void SetDirty()
		{
			// Dirtying ViewState covers the SpecialDate's own values. Copying Style out and back
			// re-sets each property it holds, so while tracking those are saved as well.
			ViewState.SetDirty(true);
			Style copy = new Style();
			copy.CopyFrom(Style);
			Style.CopyFrom(copy);
		}

		/// <summary>
		/// Starts tracking the view state of the SpecialDate and of its Style.
		/// </summary>
		protected override void TrackViewState()
		{
			// Style starts tracking together with the SpecialDate, so changes made from here on
			// are saved.
			base.TrackViewState();
			((IStateManager)Style).TrackViewState();
		}

		/// <summary>
		/// Saves the view state of the SpecialDate and of its Style as a Pair, as SpecialDateCollection reads it.
		/// </summary>
		protected override object SaveViewState()
		{
			object baseState = base.SaveViewState();
			object styleState = ((IStateManager)Style).SaveViewState();
			// Returns null when neither part changed. Otherwise First holds the control's state
			// and Second the Style's.
			return (baseState == null && styleState == null) ? null : new Pair(baseState, styleState);
		}

		/// <summary>
		/// Restores the view state of the SpecialDate and of its Style.
		/// </summary>
		protected override void LoadViewState(object savedState)
		{
			// savedState must be the Pair built by SaveViewState, read in the same order.
			Pair state = (Pair)savedState;
			base.LoadViewState(state.First);
			((IStateManager)Style).LoadViewState(state.Second);
		}

		/// <summary>
		/// These explicit members forward to the protected overrides so a collection can drive
		/// state through IStateManager.
		/// </summary>
		bool IStateManager.IsTrackingViewState
		{
			get { return IsTrackingViewState; }
		}

		void IStateManager.TrackViewState()
		{
			TrackViewState();
		}

		object IStateManager.SaveViewState()
		{
			return SaveViewState();
		}

		void IStateManager.LoadViewState(object state)
		{
			LoadViewState(state);
		}
		#endregion
	}
}
