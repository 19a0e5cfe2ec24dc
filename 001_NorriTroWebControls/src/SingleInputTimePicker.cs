/*
 * Shared base for time pickers that show the time in one input. CreateChildControls clears the
 * parent's children, lets the subclass add its input for the expanded time format, and then binds
 * it. ParsePostData later turns that input's posted text back into the parent's SelectedTime.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Security.Permissions;

namespace NorriTro.WebControls
{
	internal abstract class SingleInputTimePicker : TimePickerDisplayTypeActionBase {

		protected abstract void AddInput(string formatString);


		protected SingleInputTimePicker(TimePicker baseControl) : base(baseControl) {}

		public override void CreateChildControls(){
			BaseControl.Controls.Clear();
			AddInput(BaseControl.ExpandedTimeFormat);
			BindInputControls();
			}


		protected WebControl AddInputToParentControlCollection(string id, WebControl control){
			control.ID = id;
			BaseControl.Controls.Add(control);
			return control;
			}


		public bool ParsePostData(string postedText){
			TimeSpan oldTime = BaseControl.SelectedTime;
			TimeSpan newTime;
			bool validPostedTime = true;
			// A disabled picker ignores the post and reports no change.
			if(!BaseControl.Enabled) return false;
			if(IsSpecificNullTimeText(postedText)) newTime = TimeSpan.MinValue;
			else{
				// Text that does not match the expanded format is stored as TimeSpan.MinValue, the
				// same value as the null text, but is marked as not a time.
				try{newTime = DateTime.ParseExact(postedText, BaseControl.ExpandedTimeFormat, BaseControl.FormatInfo).TimeOfDay;}
				catch{newTime = TimeSpan.MinValue; validPostedTime = false;}
			}
			BaseControl.SelectedTime = newTime;
			BaseControl.SetIsTime(validPostedTime);
			return (newTime != oldTime);
			}

		protected int ParseInt(string numberText, string nullText, ref bool validPostedTime){
			// Null, empty or null-text input yields 0, while text Convert.ToInt32 rejects yields
			// -1 and clears the flag.
			if((numberText != null) && ((numberText.Length != 0) && (numberText != nullText))){
				try{
					return Convert.ToInt32(numberText);
					}
				catch{validPostedTime = false; return -1;}
				}
			else return 0;
			}


		protected string GetSpecificNullTimeText(){
			string nullText = BaseControl.NullTimeText;			
			// With NullTimeText "Enter {0}" and format "HH:mm", the text shown is "Enter HH:mm".
			bool nullTextHasComponents = (nullText.IndexOf("{0}") != -1);
			if(!nullTextHasComponents) return nullText;
			else return string.Format(nullText, BaseControl.ExpandedTimeFormat);
			}

		protected bool IsSpecificNullTimeText(string text){
			return ((text == BaseControl.NullTimeText) || (text == GetSpecificNullTimeText()));
			}

		}
	}
