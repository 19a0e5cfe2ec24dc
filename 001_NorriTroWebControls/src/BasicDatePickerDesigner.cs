/*
 * Supplies the design-time smart tag for the date picker, putting its own
 * BasicDatePickerActionList ahead of the actions inherited from CompositeControlDesigner.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.Design.WebControls;

namespace NorriTro.WebControls
{
	internal class BasicDatePickerDesigner : System.Web.UI.Design.WebControls.CompositeControlDesigner
	{
		#region ActionList

		private DesignerActionListCollection actionLists;

		public override DesignerActionListCollection ActionLists 
		{
			get 
			{
				// Built once and cached, so every later request for the smart tag returns the same
				// collection.
				if(actionLists == null) 
				{
					actionLists = new DesignerActionListCollection();
					actionLists.Add(new BasicDatePickerActionList(this.Component));
					actionLists.AddRange(base.ActionLists);
				}
				return actionLists;
			}
		}
		#endregion
	}

}
