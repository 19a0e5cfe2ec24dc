using System.Web.UI.Design.WebControls;

namespace NorriTro.WebControls
{
    /// <summary>
    /// Keeps the control at a fixed size on the design surface.
    /// </summary>
    internal class NonResizableCompositeControlDesigner : CompositeControlDesigner
    {
        /// <summary>
        /// If returns false, the designer will not be resizable. Otherwise it would be.
        /// </summary>
        public override bool AllowResize
        {
            get
            {
                // False means the designer never offers resize handles.
                return false;
            }
        }
    }
}
