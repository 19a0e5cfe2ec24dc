/*
 * Time picker display with one two-character text box each for hours, minutes and seconds, plus
 * the base class's designator drop-down. The base CreateChildControls lays these out from the time
 * format. SetChildProperties copies styles and state onto the inputs. It fills their text from the
 * selected time, from the null placeholders, or, after an invalid post, from the raw posted
 * values. LoadPostData reads each input's posted value by UniqueID and hands the values to
 * ParsePostData.
 */
using System;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI.WebControls;

namespace NorriTro.WebControls
{
	/// <summary>
	/// Summary description for MultipleTextBoxTimePicker.
	/// </summary>
	internal class MultipleTextBoxTimePicker : MultipleInputTimePicker
	{
		private TextBox hourInput;
		private TextBox minuteInput;
		private TextBox secondInput;

		public MultipleTextBoxTimePicker( TimePicker baseControl) : base( baseControl)
		{
		}

		/// <summary>
		/// Builds a script argument fragment such as hourInput:"&lt;hour box ClientID&gt;", for
		/// each input that exists. Every entry ends with a comma, and no inputs give an empty
		/// string.
		/// </summary>
		public override string InputJavaScriptArgs
		{
			get
			{
				string args = string.Empty;
				if( HasHourInput)
				{
					args += "hourInput:\"" + this.HourInput.ClientID + "\",";
				}
				if( HasMinuteInput)
				{
					args += "minuteInput:\"" + this.MinuteInput.ClientID + "\",";
				}
				if( HasSecondInput)
				{
					args += "secondInput:\"" + this.SecondInput.ClientID + "\",";
				}
				if( HasDesignatorInput)
				{
					args += "designatorInput:\"" + this.DesignatorInput.ClientID + "\",";
				}
				return args;
			}
		}

		protected TextBox HourInput
		{
			get { return hourInput; }
			set { hourInput = value; }
		}

		protected TextBox MinuteInput
		{
			get { return minuteInput; }
			set { minuteInput = value; }
		}

		protected TextBox SecondInput
		{
			get { return secondInput; }
			set { secondInput = value; }
		}

		protected override bool HasHourInput
		{
			get { return HourInput != null; }
		}

		protected override bool HasMinuteInput
		{
			get { return MinuteInput != null; }
		}

		protected override bool HasSecondInput
		{
			get { return SecondInput != null; }
		}

		protected bool HasDesignatorInput
		{
			get { return DesignatorInput != null; }
		}

		protected override void AddHourInput(string token)
		{
			// Only the first hour token gets a text box and sets HourToken; a repeated hour token
			// is written out as literal text.
			if( !HasHourInput)
			{
				HourInput = AddInputToParentControlCollection( "Hour",
					new TextBox());
				HourToken = token;
			}
			else
			{
				AddLiteral( token);
			}
		}

		protected override void AddMinuteInput(string token)
		{
			if( !HasMinuteInput)
			{
				MinuteInput = AddInputToParentControlCollection( "Minute",
					new TextBox());
				MinuteToken = token;
			}
			else
			{
				AddLiteral( token);
			}
		}

		protected override void AddSecondInput(string token)
		{
			if( !HasSecondInput)
			{
				SecondInput = AddInputToParentControlCollection( "Second",
					new TextBox());
				SecondToken = token;
			}
			else
			{
				AddLiteral( token);
			}
		}

		protected TextBox AddInputToParentControlCollection( string id, TextBox control)
		{
			// Two columns and two characters fit every value from 0 to 59.
			control.Columns = 2;
			control.MaxLength = 2;
			return (TextBox) base.AddInputToParentControlCollection( id, control);
		}

		public override void BindInputControls()
		{
			// Fills the designator list. The base CreateChildControls calls this right after
			// building the inputs, so the list has its items before post data is read.
			if( HasDesignatorInput)
			{
				Helpers.BindDesignatorInput( DesignatorInput, DesignatorToken);
			}
		}

		public override void SetChildProperties()
		{
			if( HasHourInput)
				PreRenderInput(HourInput, BaseControl.HourStyle);
			if( HasMinuteInput)
				PreRenderInput(MinuteInput, BaseControl.MinuteStyle);
			if( HasSecondInput)
				PreRenderInput(SecondInput, BaseControl.SecondStyle);
			if( HasDesignatorInput)
				PreRenderInput( DesignatorInput, BaseControl.DesignatorStyle);

			// valid time
			if( BaseControl.IsTime)
			{
				// A valid but empty time shows each part's null text, with the part's token
				// substituted when NullTimeText contains {0}.
				if( BaseControl.IsNull)
				{
					if( HasHourInput)
						HourInput.Text = HourNullText;
					if( HasMinuteInput)
						MinuteInput.Text = MinuteNullText;
					if( HasSecondInput)
						SecondInput.Text = SecondNullText;
				}
				else
				{
					// The TimeSpan's ticks become a DateTime on the first day of year 1, so
					// date-time custom format tokens can format it. For example, 14:05:09 with
					// tokens h, mm and ss gives 2, 05 and 09.
					DateTime selectedTime = new DateTime( BaseControl.SelectedTime.Ticks);

					if( HasHourInput)
						HourInput.Text = selectedTime.ToString( HourToken.Length == 1 ? "%" + HourToken : HourToken);
					if( HasMinuteInput)
						MinuteInput.Text = selectedTime.ToString( MinuteToken.Length == 1 ? "%" + MinuteToken : MinuteToken);
					if( HasSecondInput)
						SecondInput.Text = selectedTime.ToString( SecondToken.Length == 1 ? "%" + SecondToken : SecondToken);
					if (HasDesignatorInput)
						Helpers.SetDropDownListsSelectedValue(DesignatorInput, selectedTime.ToString( DesignatorToken.Length == 1 ? "%" + DesignatorToken : DesignatorToken));
				}
			}
			else // invalid time
			{
				// After an invalid post the boxes show exactly what was submitted, and the
				// designator option matching the posted value is selected.
				if( HasHourInput)
					HourInput.Text = HttpContext.Current.Request.Form[HourInput.UniqueID];
				if( HasMinuteInput)
					MinuteInput.Text = HttpContext.Current.Request.Form[MinuteInput.UniqueID];
				if( HasSecondInput)
					SecondInput.Text = HttpContext.Current.Request.Form[SecondInput.UniqueID];
				if(HasDesignatorInput)
				{
					string designator = HttpContext.Current.Request.Form[ DesignatorInput.UniqueID];
					foreach( ListItem li in DesignatorInput.Items)
						li.Selected = (li.Value == designator);
				}
			}
		}

		public override bool LoadPostData(NameValueCollection postCollection)
		{
			// A missing input yields null, which ParseInt turns into 0.
			string hourText = HasHourInput ? postCollection[this.HourInput.UniqueID] : null;
			string minuteText = HasMinuteInput ? postCollection[ this.MinuteInput.UniqueID] : null;
			string secondText = HasSecondInput ? postCollection[ this.SecondInput.UniqueID] : null;
			string designatorText = HasDesignatorInput ? postCollection[ this.DesignatorInput.UniqueID] : null;

			// Returns true only when the parsed time differs from the previous SelectedTime.
			return ParsePostData( hourText, minuteText, secondText, designatorText);
		}
	}
}
