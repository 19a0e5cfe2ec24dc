/*
 * Renders the time picker as a single TextBox with ID "Time". SetChildProperties fills the box
 * from the parent's state before rendering. LoadPostData hands the posted value to the shared
 * parser, whose IsTime and SelectedTime decide what the next render shows.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Collections.Specialized;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Security.Permissions;
using System.ComponentModel;


namespace NorriTro.WebControls
{
	internal class SingleTextBoxTimePicker : SingleInputTimePicker {

		TextBox input;
		protected string text = string.Empty;

		public SingleTextBoxTimePicker(TimePicker baseControl) : base(baseControl) {}

		protected TextBox Input{
			get{return input;}
			set{input = value;}
			}			

		public override string InputJavaScriptArgs {
			// Builds a script argument fragment that names the box's client ID, ending in a comma
			// so more arguments can follow.
			get{return "input:\"" + Input.ClientID + "\",";}
			}

		protected override void AddInput(string formatString){
			Input = (TextBox)AddInputToParentControlCollection("Time", new TextBox());
			}

		public override void BindInputControls(){}

		public override void SetChildProperties(){
			PreRenderInput(Input);
			if(BaseControl.IsTime){
				if(BaseControl.IsNull) {
					Input.Text = GetSpecificNullTimeText();
					}
				else{
					// The time of day becomes a DateTime on the first calendar day so it can be
					// formatted with the expanded time format and FormatInfo.
					DateTime dateTime = new DateTime(BaseControl.SelectedTime.Ticks);
					string formattedTime = dateTime.ToString(BaseControl.ExpandedTimeFormat, BaseControl.FormatInfo);
					Input.Text = formattedTime;
					}
				}
			else{
				// After invalid input, the raw posted text is echoed back so the user can correct
				// what they typed.
				Input.Text = Text;
				}
			}

		[Description("Gets the exact string value entered by user. Use the SelectedTime or SelectedValue properties to Set/Get the value time of the TimePicker.")]
		[Browsable(false)]
		internal string Text{
			get{return HttpContext.Current.Request.Form[Input.UniqueID];}
			}

		public override bool LoadPostData(NameValueCollection postCollection){
			string postedText = postCollection[Input.UniqueID];
			return ParsePostData(postedText);
			}


		}
	}
