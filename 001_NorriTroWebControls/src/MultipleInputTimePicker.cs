using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NorriTro.WebControls
{
	/// <summary>
	/// Base class for display types that use seperate input for each time component.
	/// </summary>
	internal abstract class MultipleInputTimePicker : TimePickerDisplayTypeActionBase
	{
		/// <summary>
		/// Returns true if current TimeFormat includes hour component.
		/// </summary>
		protected abstract bool HasHourInput{get;}
		/// <summary>
		/// Returns true if current TimeFormat includes minute component.
		/// </summary>
		protected abstract bool HasMinuteInput{get;}
		/// <summary>
		/// Returns true if current TimeFormat includes second component.
		/// </summary>
		protected abstract bool HasSecondInput{get;}
		/// <summary>
		/// Adds hour component to collection ,control.
		/// </summary>
		protected abstract void AddHourInput( string token);
		/// <summary>
		/// Adds second component to collection ,control.
		/// </summary>
		protected abstract void AddSecondInput( string token);
		/// <summary>
		/// Adds minute component to collection ,control.
		/// </summary>
		protected abstract void AddMinuteInput( string token);

		protected MultipleInputTimePicker(TimePicker baseControl) : base( baseControl)
		{
		}

		private DropDownList designatorInput;
		protected DropDownList DesignatorInput
		{
			get { return designatorInput; }
			set { designatorInput = value; }
		}

		protected bool HasDesignatorInput
		{
			get { return DesignatorInput != null; }
		}

		private string hourToken = string.Empty;
		protected string HourToken
		{
			get { return hourToken; }
			set { hourToken = value; }
		}

		private string minuteToken = string.Empty;
		protected string MinuteToken
		{
			get { return minuteToken; }
			set { minuteToken = value; }
		}

		private string secondToken = string.Empty;
		protected string SecondToken
		{
			get { return secondToken; }
			set { secondToken = value; }
		}

		private string designatorToken = string.Empty;
		protected string DesignatorToken
		{
			get { return designatorToken; }
			set { designatorToken = value; }
		}

		protected bool Is24Hour
		{
			// Only an uppercase H hour token means 24-hour. "hh", or no hour input at all, means
			// the designator is applied.
			get { return HourToken != null && HourToken.Length > 0 && HourToken[0] == 'H'; }
		}

		protected string HourNullText
		{
			get { return GetSpecificNullTimeText( HourToken); }
		}

		protected string MinuteNullText
		{
			get { return GetSpecificNullTimeText( MinuteToken); }
		}

		protected string SecondNullText
		{
			get { return GetSpecificNullTimeText( SecondToken); }
		}

		/// <summary>
		/// A NullTimeText containing "{0}" is formatted per part, for example "--{0}--" with token
		/// "mm" gives "--mm--". Text without the placeholder is shared by every part.
		/// </summary>
		protected string GetSpecificNullTimeText( string token)
		{
			string baseNullText = BaseControl.NullTimeText;
			bool textContainsTokenPlaceholder = baseNullText.IndexOf("{0}") != -1;
			string specificNullText = textContainsTokenPlaceholder ? 
				string.Format( baseNullText, token) : baseNullText;
			
			return specificNullText;
		}

		protected bool IsSpecificNullTimeText( string text, string token)
		{
			string specificNullTimeText = GetSpecificNullTimeText(token);
			return text == BaseControl.NullTimeText || text == specificNullTimeText;
		}

		protected void AddDesignatorInput( string token)
		{
			// Only the first designator run gets a dropdown; later runs render as plain text.
			if( !HasDesignatorInput)
			{
				DesignatorInput = (DropDownList)AddInputToParentControlCollection( "Designator",
					new DropDownList());
				DesignatorToken = token;
			}
			else
			{
				AddLiteral( token);
			}
		}

		protected void AddLiteral( string text)
		{
			// Whitespace-only literals become &nbsp; in design mode only, so the gap stays visible
			// in the designer.
			if( Helpers.IsNullOrEmpty(text.Trim()) && BaseControl.DesignMode)
			{
				text = "&nbsp;";
			}
            BaseControl.Controls.Add(new LiteralControl(text));
		}

		public override void CreateChildControls()
		{
			BaseControl.Controls.Clear();
			
			FormatTokenizer ftz = new FormatTokenizer( BaseControl.ExpandedTimeFormat);
			foreach (string oToken in ftz.ToStringArray())
			{
				// The tokenizer never yields an empty token, so index 0 exists. Dispatch ignores
				// case, so "H" and "h" are both hours.
				char type = oToken.ToLower()[0];
				switch (type)
				{
					case 'h':
						AddHourInput(oToken);
						break;
					case 'm':
						AddMinuteInput(oToken);
						break;
					case 's':
						AddSecondInput(oToken);
						break;
					case 't':
						AddDesignatorInput(oToken);
						break;
					default:
						AddLiteral(oToken);
						break;
				}
			}
			// See Bug 492 - Usually existing but unrendered controls are taken from a pool of controls 
			// and used to capture post data. Therefore post data is never read even though control exists.
			this.BindInputControls();
		}

		protected WebControl AddInputToParentControlCollection( string id, WebControl control)
		{
			control.ID = id;
			BaseControl.Controls.Add( control);

			return control;
		}

		public bool ParsePostData( string postedHourText, string postedMinuteText, string postedSecondText, string postedDesignatorText)
		{
			TimeSpan oldTime = BaseControl.SelectedTime;
			TimeSpan newTime;
			bool validPostedTime = true;

			// A disabled picker ignores the posted values, leaves SelectedTime as it is and
			// reports no change.
			if( !BaseControl.Enabled)
			{
				return false;
			}
			// The time is cleared only when all three texts match their null texts. A part with no
			// input posts null and never matches.
			if( postedHourText == this.HourNullText
				&& postedMinuteText == this.MinuteNullText
				&& postedSecondText == this.SecondNullText)
			{
				newTime = TimeSpan.MinValue;
			}
			else
			{
				int hour = ParseInt( postedHourText, this.HourNullText, ref validPostedTime);
				int minute = ParseInt( postedMinuteText, this.MinuteNullText, ref validPostedTime);
				int second = ParseInt( postedSecondText, this.SecondNullText, ref validPostedTime);

				if( validPostedTime)
				{
					// In 12-hour mode, 12 AM becomes 0 and 1 PM becomes 13, while 12 PM stays 12.
					// A designator matching neither AM nor PM leaves the hour unchanged.
					if( !Is24Hour
						&& postedDesignatorText != null) // if am/pm
					{
						if( postedDesignatorText == BaseControl.FormatInfo.AMDesignator && hour == 12)
						{
							hour = 0;
						}
						else if( postedDesignatorText == BaseControl.FormatInfo.PMDesignator && hour != 12)
						{
							hour += 12;
						}
					}
					// The range check runs after the AM/PM shift, so "13" with PM becomes 25 and
					// is rejected.
					if( hour < 0 || hour > 23 || minute < 0 || minute > 59 || second < 0 || second > 59)
					{
						newTime = TimeSpan.MinValue;
						validPostedTime = false;
					}
					else
					{
						newTime = new TimeSpan( hour, minute, second );
					}
				}
				else // invalid time
				{
					newTime = TimeSpan.MinValue;
				}
			}

			// Set SelectedTime
			BaseControl.SelectedTime = newTime;
            // SelectedTime is set even for invalid input, to MinValue. IsTime records validity so
            // the inputs can echo the raw posted text.
            BaseControl.SetIsTime( validPostedTime);
			// Does current Selected time equal new value?
			if( newTime != oldTime )
			{
				return true;
			}
			return false;
		}


		/// <summary>
		/// Checks to see if postedTime has a value - raised flag if it doesn't.
		/// </summary>
		/// <param name="numberText"></param>
		/// <param name="nullText"></param>
		/// <param name="validPostedTime"></param>
		/// <returns></returns>
		protected int ParseInt( string numberText, string nullText, ref bool validPostedTime)
		{
			// A null text, meaning the part has no input, gives 0, so a format without seconds
			// yields second 0. Parsing is skipped only when the text is empty and equals nullText.
			// Unparsable text gives -1 and clears the flag.
			if( numberText != null)
			{
				if( numberText.Length != 0
					|| numberText != nullText)
				{
					try
					{
						return Convert.ToInt32(numberText);
					}
					catch
					{
						validPostedTime = false;
						return -1;
					}
				}
			}
			return 0;
		}
	}
}
