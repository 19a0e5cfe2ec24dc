using System.Web.UI.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security;
using System.Security.Permissions;

namespace NorriTro.WebControls
{
	#region CompositeControlDesigner    
	/// <summary>
	/// Enables a control builder for a composite control to implement a control designer that supports
	/// only the basic composite control functionality.
	/// </summary>
	internal class CompositeControlDesigner : ControlDesigner 
	{
		#region "Overriding GetDesignTimeHtml"

		/// <summary>
		/// For a CompositeControl, reading Controls calls EnsureChildControls, so the children
		/// exist before the base designer renders.
		/// </summary>
		public override string GetDesignTimeHtml()
		{
			// Get Wrapper control and its children.
			Control control = (Control)Component;
			ControlCollection children = control.Controls;
			return base.GetDesignTimeHtml();
		}
		#endregion
	}
	#endregion
}
