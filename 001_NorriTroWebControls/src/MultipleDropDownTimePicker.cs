using System;
using System.Collections.Specialized;
using System.Web.UI.WebControls;

namespace NorriTro.WebControls
{
	/// <summary>
	/// Renders the TimePicker as a multiple inputs, each being a DropDownList. 
	/// </summary>
	/// <remarks>
	/// NAMING CONVENTION:
	/// In order to properly process postback data, the inputs must follow a naming convention. Hour input must be labled "Hour", Minute input Labeled as "Minute", Second input Labeled "Second" and the Designator input labled as "Designator".
	/// </remarks>
	internal class MultipleDropDownTimePicker : MultipleInputTimePicker
	{

		#region Instance Variables
        private DropDownList _HourInput;
        private DropDownList _MinuteInput;
        private DropDownList _SecondInput;
		#endregion

		public MultipleDropDownTimePicker(TimePicker baseControl) : base(baseControl)
		{
		}


		#region Render Member Properties & Methods
		/// <summary>
		/// Gets the input specific javascript args.
		/// </summary>
		public override string InputJavaScriptArgs
		{
		    // Every entry ends with a comma so the result can be spliced in front of further
		    // arguments of a JavaScript object literal. It is empty when no inputs exist.
		    get
		    {
                string args = "";

                if (HasHourInput)
                {
                    args += "hourInput:\"" + HourInput.ClientID + "\",";
                }
                if (HasMinuteInput)
                {
                    args += "minuteInput:\"" + MinuteInput.ClientID + "\",";
                }
                if (HasSecondInput)
                {
                    args += "secondInput:\"" + SecondInput.ClientID + "\",";
                }
                if (HasDesignatorInput)
                {
                    args += "designatorInput:\"" + DesignatorInput.ClientID + "\",";
                }

                return args;
		    }
		}


        /// <summary>
        /// Gets or sets the Hour DropDownList input.
        /// </summary>
        protected DropDownList HourInput
        {
            get { return _HourInput; }
            set { _HourInput = value; }
        }

        /// <summary>
        /// Gets or sets the Minute DropDownList input.
        /// </summary>
        protected DropDownList MinuteInput
        {
            get { return _MinuteInput; }
            set { _MinuteInput = value; }
        }

        /// <summary>
        /// Gets or sets the Second DropDownList input.
        /// </summary>
        protected DropDownList SecondInput
        {
            get { return _SecondInput; }
            set { _SecondInput = value; }
        }

        /// <summary>
        /// Determines whether the HourInput has been added to the Controls collection.
        /// </summary>
      	protected override bool HasHourInput
		{
			get   
			{
				// Only the Add*Input methods assign an input, so null means the format had no such
				// token.
				return (HourInput != null);
			}
		}

        /// <summary>
        /// Determines whether the MinuteInput has been added to the Controls collection.
        /// </summary>
        protected override bool HasMinuteInput
		{
			get   
			{
				return (MinuteInput != null);
			}
		}

        /// <summary>
        /// Determines whether the SecondInput has been added to the Controls collection.
        /// </summary>
        protected override bool HasSecondInput
		{
			get   
			{
				return (SecondInput != null);
			}
		}

        /// <summary>
        /// Determines whether the DesignatorInput has been added to the Controls collection.
        /// </summary>
        protected bool HasDesignatorInput
		{
			get   
			{
				return (DesignatorInput != null);
			}
		}

		#endregion

        #region Render Member Methods
        protected override void AddHourInput(string token)
        {
            // Only the first token of a kind creates a DropDownList. A repeat, e.g. the second
            // "HH" in "HH:mm HH", is added as literal text.
            if (!HasHourInput)
            {
                HourInput = (DropDownList) AddInputToParentControlCollection
                    ("Hour", new DropDownList());
                // The stored token decides the zero padding and the format string used when
                // selecting the current value.
                HourToken = token;
            }
            else
            {
                AddLiteral(token);
            }
        }

        protected override void AddMinuteInput(string token)
        {
            if (!HasMinuteInput)
            {
                MinuteInput = (DropDownList) AddInputToParentControlCollection
                    ("Minute", new DropDownList());
                MinuteToken = token;
            }
            else
            {
                AddLiteral(token);
            }
        }

        protected override void AddSecondInput(string token)
        {
            if (!HasSecondInput)
            {
                SecondInput = (DropDownList) AddInputToParentControlCollection
                    ("Second", new DropDownList());
                SecondToken = token;
            }
            else
            {
                AddLiteral(token);
            }
        }

		/// <summary>
		/// Binds the input specific controls to the form.
		/// </summary>
		public override void BindInputControls()
		{
		    if (HasDesignatorInput) // PM is Special case each control can have all inputs.
		    {
                Helpers.BindDesignatorInput(DesignatorInput, DesignatorToken);
		    }

			// These default to true so that an absent input does not stop the shared null entries
			// from being added.
			bool hourNullTextAssigned = true;
			bool minuteNullTextAssigned = true;
			bool secondNullTextAssigned = true;

            if (HasHourInput)
            {
                // The upper bounds are exclusive, so a 12-hour list runs 1 to 12.
                int minHour = 1;

                if (Is24Hour) // Start at 0.: 0-23
                {
                    // When the value is null the list starts at 0 whatever MinimumTime is. A
                    // negative hour is clamped to 0.
                    minHour = (BaseControl.IsNull ? 0 : BaseControl.MinimumTime.Hours);
                    if (minHour < 0) { minHour = 0; }
                }

                int maxHour = 13;
                // set max hour to 24 for 24 hour dates
                if (Is24Hour)
                {
                    // An unset maximum, or one whose hour is 0, gives 24 and lists hours 0 to 23.
                    // A maximum of 17:30 gives 17, which the next step raises to 18 so that hour
                    // 17 is listed.
                    maxHour = (BaseControl.MaximumTime == TimeSpan.MaxValue || BaseControl.MaximumTime.Hours == 0 ? 24 : BaseControl.MaximumTime.Hours);
                    // special case if Maximum is 23:59:59.99, we have to iterate through all 24 hours.
                    if (BaseControl.MaximumTime < TimeSpan.MaxValue && maxHour < 24)
                    {
                        maxHour += 1;
                    }
                }
                // Two-letter tokens such as "HH" pad 0 to 9 with a leading zero.
                bool padHour = (HourToken.Length > 1);
                // A value of -1 means unset. Hours then step by 1, minutes by 15 and seconds by 1.
                int iHourIncrement = ((BaseControl.HourIncrement == -1) ? 1 : BaseControl.HourIncrement);

                AddIncrementedListItems(HourInput,
                    minHour, maxHour, iHourIncrement, padHour);


                hourNullTextAssigned = !Helpers.IsNullOrEmpty(HourNullText);
            }

            if (HasMinuteInput)
            {

                int minMinute = 0;
                // The bound 60 is exclusive. With a step of 15 the list is 00, 15, 30, 45.
                int maxMinute = 60;
                bool padMinute = (MinuteToken.Length > 1);
                int iMinuteIncrement = ((BaseControl.MinuteIncrement == -1) ? 15 : BaseControl.MinuteIncrement);

                AddIncrementedListItems(MinuteInput,
                    minMinute, maxMinute, iMinuteIncrement, padMinute);

                minuteNullTextAssigned = !Helpers.IsNullOrEmpty(MinuteNullText);

            }

            if (HasSecondInput)
            {
                int minSecond = 0;
                int maxSecond = 60;
                bool padSecond = (SecondToken.Length > 1);
                int iSecondIncrement = ((BaseControl.SecondIncrement == -1) ? 1 : BaseControl.SecondIncrement);

                AddIncrementedListItems(SecondInput,
                    minSecond, maxSecond, iSecondIncrement, padSecond);

                secondNullTextAssigned = !Helpers.IsNullOrEmpty(SecondNullText);
            }


            // Add Nulltext value if enabled and if not already assigned
            // to a specific input.  Only show the nulltext if Nullable is true.
            if (BaseControl.Nullable) // Only show nulls if we are set for it.
            {
                // Null entries are inserted only when every input that exists has non-empty null
                // text. If any one lacks it, no list gets one. Inserting at 0 puts the entry above
                // the numbers.
                if (hourNullTextAssigned && minuteNullTextAssigned && secondNullTextAssigned)
                {
                    if (HasHourInput)
                    {
                        HourInput.Items.Insert(0, HourNullText);
                    }
                    if (HasMinuteInput)
                    {
                        MinuteInput.Items.Insert(0, MinuteNullText);
                    }
                    if (HasSecondInput)
                    {
                        SecondInput.Items.Insert(0, SecondNullText);
                    }
                }
            }
		}

		/// <summary>
		/// Sets the Child control properties. These properties are set, such as default selected items, before the control is rendered.
		/// </summary>
		public override void SetChildProperties()
		{
		    if (HasHourInput)
		    {
                PreRenderInput(HourInput, BaseControl.HourStyle);
		    }
		    if (HasMinuteInput)
		    {
                PreRenderInput(MinuteInput, BaseControl.MinuteStyle);
		    }
		    if (HasSecondInput)
		    {
		        PreRenderInput(SecondInput, BaseControl.SecondStyle);
		    }
            if (HasDesignatorInput)
            {
                PreRenderInput(DesignatorInput, BaseControl.DesignatorStyle);
            }

			// A selection is made only when the control holds a time.
			if (BaseControl.IsTime)
			{
				if (BaseControl.IsNull)
				{
					if (BaseControl.Nullable) // Only show nulls if we are set for it.
					{
                        if (HasHourInput)
                        {
                            Helpers.SetDropDownListsSelectedValue(HourInput, HourNullText);
                        }
                        if (HasMinuteInput)
                        {
                            Helpers.SetDropDownListsSelectedValue(MinuteInput, MinuteNullText);
                        }
                        if (HasSecondInput)
                        {
                            Helpers.SetDropDownListsSelectedValue(SecondInput, SecondNullText);
                        }
					}
				}
				else
				{
				    // Adding one day is to trick the format inputs to work with a 24 hours based datetime (&hour) format. 
					DateTime selectedTime = (new DateTime(BaseControl.SelectedTime.Ticks)).AddDays(1);

                    if (HasHourInput)
                    {
                        // A one-letter custom format needs the "%" prefix. Without it .NET reads a
                        // letter such as "h" as a standard format specifier and throws.
                        Helpers.SetDropDownListsSelectedValue(HourInput, selectedTime.ToString(HourToken.Length == 1 ? "%" + HourToken : HourToken));
                    }
                    if (HasMinuteInput)
                    {
                        Helpers.SetDropDownListsSelectedValue(MinuteInput, selectedTime.ToString(MinuteToken.Length == 1 ? "%" + MinuteToken : MinuteToken));
                    }
                    if (HasSecondInput)
                    {
                        Helpers.SetDropDownListsSelectedValue(SecondInput, selectedTime.ToString(SecondToken.Length == 1 ? "%" + SecondToken : SecondToken));
                    }
                    if (HasDesignatorInput)
                    {
                        Helpers.SetDropDownListsSelectedValue(DesignatorInput, selectedTime.ToString(DesignatorToken.Length == 1 ? "%" + DesignatorToken : DesignatorToken));
                    }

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
			
			// An input that does not exist passes null to ParsePostData.
			string hour = HasHourInput ? postCollection[HourInput.UniqueID] : null;

            string minute = HasMinuteInput ? postCollection[MinuteInput.UniqueID] : null;

            string second = HasSecondInput ? postCollection[SecondInput.UniqueID] : null;

            string designator = HasDesignatorInput ? postCollection[DesignatorInput.UniqueID] : null;


			return ParsePostData(
				hour,
				minute,
				second,
				designator);

		}
		#endregion
		
	    #region Utils

        protected void AddIncrementedListItems(DropDownList dropDownList, int lowerBound, int upperBound, int increment, bool padSingleDigits)
	    {
	        // Clearing first means a second bind replaces the items instead of appending
	        // duplicates.
	        dropDownList.Items.Clear();

	        // A zero or negative step would never reach the bound, so the list is left empty.
	        if (increment <= 0) return;

	        for (int i = lowerBound; i < upperBound; i += increment)
	        {
				// Only values below 10 are padded: 5 becomes "05", while 12 stays "12".
				dropDownList.Items.Add(
					(padSingleDigits && i < 10) ? "0" + i : i.ToString() );
	        }
	    }

	    #endregion


	} // MultipleDropDownTimePicker

}
