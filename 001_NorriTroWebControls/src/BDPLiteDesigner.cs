/*
 * Attaches the BDPLite smart-tag actions to the control in the designer. ActionLists builds its
 * collection once and caches it, placing the BDPLite list first so its items appear ahead of those
 * inherited from CompositeControlDesigner.
 */
using System.Collections.Generic;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.ComponentModel.Design;

namespace NorriTro.WebControls
{
    internal class BDPLiteDesigner : CompositeControlDesigner
    {
        DesignerActionListCollection actionLists;

        public override System.ComponentModel.Design.DesignerActionListCollection ActionLists
        {
            get
            {
                if (actionLists == null)
                {
                    actionLists = new DesignerActionListCollection();
                    actionLists.Add(new BDPLiteActionList(this.Component));
                    actionLists.AddRange(base.ActionLists);
                }
                return actionLists;
            }
        }
    }
}
