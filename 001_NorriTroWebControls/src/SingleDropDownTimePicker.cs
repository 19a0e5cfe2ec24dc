using System;
using System.Collections.Specialized;
using System.Web.UI.WebControls;

namespace NorriTro.WebControls
{
	/// <summary>
	/// Renders the TimePicker as a single input DropDownList. 
	/// </summary>
	internal class SingleDropDownTimePicker : SingleInputTimePicker
	{

		#region Instance Variables
		private DropDownList _input;
		#endregion

		public SingleDropDownTimePicker(TimePicker baseControl) : base(baseControl) { }

		protected DropDownList Input
		{
			get {return _input;}
			set {_input = value;}
		}

		public override string InputJavaScriptArgs
		{
		    get
		    {
				// AddInput must have run first, because Input is dereferenced here.
				return "input:\"" + Input.ClientID + "\",";
		    }
		}

		#region Render Member Methods
		protected override void AddInput(string formatString)
		{
			// formatString is not used. The single list is always named "Time".
			Input = (DropDownList) AddInputToParentControlCollection 
				("Time", new DropDownList());
		}

		/// <summary>
		/// Binds the input specific controls to the form.
		/// </summary>
		public override void BindInputControls()
		{
			// If time specified (regular d/c), use it, else, start at midnight.
			DateTime minTime = DateTime.MinValue + (
                BaseControl.MinimumTime == TimeSpan.MinValue ? TimeSpan.Zero
                : BaseControl.MinimumTime);
			// An unset maximum means 24 hours. With a 30-minute step from 00:00 this yields 48
			// entries, the last being 23:30.
			DateTime maxTime = DateTime.MinValue + (
                BaseControl.MaximumTime == TimeSpan.MaxValue ? new TimeSpan(24, 0, 0) : BaseControl.MaximumTime);


			// Clear list since it could already be populated from databound.
			Input.Items.Clear();

            // A value of -1 means unset. This gives no hour step, a 30-minute step and no second
            // step.
            int hourIncrement = (BaseControl.HourIncrement == -1 ? 0 : BaseControl.HourIncrement);
            int minuteIncrement = (BaseControl.MinuteIncrement == -1 ? 30 : BaseControl.MinuteIncrement);
            int secondIncrement = (BaseControl.SecondIncrement == -1 ? 0 : BaseControl.SecondIncrement);

            // Explicit Items replace the generated times entirely.
            if (BaseControl.Items.Count > 0)
			{
                foreach (ListItem listItem in BaseControl.Items)
                {
                    Input.Items.Add(listItem);
                }
			}
            else if (secondIncrement != 0 || minuteIncrement != 0)  // Only when a minute or second increment is set.
            {
                // The loop stops once minTime reaches maxTime, so the end time itself is never
                // listed.
                while (minTime < maxTime)
                {
                    Input.Items.Add(minTime.ToString(BaseControl.ExpandedTimeFormat, BaseControl.FormatInfo));

                    // add a bit for each interval.
                    minTime = minTime.AddHours(hourIncrement)
                        .AddMinutes(minuteIncrement)
                        .AddSeconds(secondIncrement);
                }
            }

			if (BaseControl.Nullable)
			{
				Input.Items.Insert(0, GetSpecificNullTimeText());
			}
		}

		/// <summary>
		/// Sets the Child control properties. These properties are set, such as default selected items, before the control is rendered.
		/// </summary>
		public override void SetChildProperties()
		{
			PreRenderInput(Input);

			if (BaseControl.IsTime)
			{
				if (BaseControl.IsNull)
				{
					if (BaseControl.Nullable) // Only show nulls if we are set for it.
					{
						Helpers.SetDropDownListsSelectedValue(Input, GetSpecificNullTimeText());
					}
				}
				else
				{
					// The format and culture must match those used when the list was built, so
					// that the text can equal a list entry.
					DateTime selectedTime = new DateTime(BaseControl.SelectedTime.Ticks);
					string selectedTimeString = selectedTime.ToString(BaseControl.ExpandedTimeFormat, BaseControl.FormatInfo);
					Helpers.SetDropDownListsSelectedValue(Input, selectedTimeString);

				}	
			}
		
		
		}
		#endregion

		#region Postback Handling

        /// <summary>
		/// Processes the post data.
		///	Returns true if the state has changed.  Otherwise false.
		/// </summary>
		/// <param name="postCollection">Post Data Collection.</param>
		public override bool LoadPostData(NameValueCollection postCollection)
		{
			
			string postedText = postCollection[Input.UniqueID];

			return ParsePostData(postedText);

		}
		#endregion



	} // SingleDropDownTimePicker

}
