/*
 * Gives the TimePicker designer a smart-tag collection that puts TimePickerActionList ahead of the
 * inherited composite-control actions.
 */
using System.Web.UI;
using System.Web.UI.Design.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace NorriTro.WebControls
{
	/// <summary>
	/// Designer for the <see cref="TimePicker"/> Web Control.
	/// </summary>
	internal class TimePickerDesigner : CompositeControlDesigner
	{
		private DesignerActionListCollection actionLists;
		public override DesignerActionListCollection ActionLists
		{
			get 
			{
				// Built once on first request and then reused; adding the custom list first places
				// its items above the base ones.
				if (actionLists == null)
				{
					actionLists = new DesignerActionListCollection();
					actionLists.Add(new TimePickerActionList(this.Component));
					actionLists.AddRange(base.ActionLists);
				}
				return actionLists;
			}
		}
	} // TimePickerDesigner

} // NorriTro.WebControls
