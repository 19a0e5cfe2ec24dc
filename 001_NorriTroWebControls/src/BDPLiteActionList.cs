/*
 * Supplies the smart-tag panel for a BDPLite control at design time. ID and DateFormat read
 * straight from the control but write through its property descriptors, and the Launch methods
 * open help pages in the default browser. GetSortedActionItems ties these members into the panel
 * by name under two headers, so renaming a property or method means changing its matching string
 * there.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI.Design;
using System.Reflection;
using System.Web.UI;
using System.Web;
using System.Resources;
using System.Web.UI.WebControls;
using System.Drawing.Design;

namespace NorriTro.WebControls
{
    internal class BDPLiteActionList : DesignerActionList
    {
        BDPLite bdp;
        DesignerActionUIService designerActionUISvc;

        public BDPLiteActionList(IComponent component)
            : base(component)
        {
            // The cast yields null when the component is not a BDPLite, and both property getters
            // and GetPropertyByName dereference this field.
            this.bdp = component as BDPLite;
            this.designerActionUISvc = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
        }

        /// <summary>
        /// Looks the property up on the control and throws ArgumentException, with the looked-up
        /// name as the parameter name, when none exists, so a mistyped name fails at once.
        /// </summary>
        private PropertyDescriptor GetPropertyByName(String name)
        {
            PropertyDescriptor prop = TypeDescriptor.GetProperties(bdp)[name];
            if (prop == null)
                throw new ArgumentException("Matching BDPLite property not found.", name);
            return prop;
        }

        /// <summary>
        /// Gets or sets the Id of the BDPLite control
        /// </summary>
        public string ID
        {
            get
            {
                return this.bdp.ID;
            }
            set
            {
                // Setting through the descriptor instead of assigning bdp.ID directly lets the
                // designer's change notifications fire, so the edit is persisted like one made in
                // the property grid.
                GetPropertyByName("ID").SetValue(this.bdp, value);
                
            }
        }

        /// <summary>
        /// Gets or sets the format string of the date to be displayed in the BDPLite TextBox.
        /// </summary>
        public string DateFormat
        {
            get
            {
                return this.bdp.DateFormat;
            }
            set
            {
                GetPropertyByName("DateFormat").SetValue(this.bdp, value);
            }
        }

        public void LaunchSupportHome()
        {
            System.Diagnostics.Process.Start("http://www.pickervendor.example/support/");
        }

        public void LaunchForums()
        {
            System.Diagnostics.Process.Start("http://www.pickervendor.example/forums/");
        }

        public void LaunchDocumentation()
        {
            System.Diagnostics.Process.Start("http://www.pickervendor.example/documentation/");
        }

        public void LaunchSamples()
        {
            System.Diagnostics.Process.Start("http://www.pickervendor.example/samples/");
        }

        /// <summary>
        /// Returns the collection of DesignerActionItem objects contained in the list.
        /// </summary>
        /// <returns>A collection of DesignerActionItem objects that contains the items in this list.</returns>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection();

			// Builds a plain text row naming the d and D standard format specifiers; the leading
			// spaces only shift the text right in the panel.
			System.Text.StringBuilder sb = new System.Text.StringBuilder(255);
			sb.Append("                       Other DateFormat values" + System.Environment.NewLine);
			sb.Append("                           d = ShortDatePattern" + System.Environment.NewLine);
			sb.Append("                           D = LongDatePattern" + System.Environment.NewLine);

            // The second argument is the category; each item below lands under the header with the
            // same category string, 1 for Appearance and 2 for Support.
            items.Add(new DesignerActionHeaderItem("Appearance", "1"));
            items.Add(new DesignerActionHeaderItem("Support", "2"));

            // The member name must match a public property of this list, which the panel reads and
            // writes by reflection.
            items.Add(new DesignerActionPropertyItem("ID", "ID", "1", "Change the ID of the control"));
            items.Add(new DesignerActionPropertyItem("DateFormat", "DateFormat", "1", "Change the format of the date displayed in the TextBox"));
			items.Add(new DesignerActionTextItem(sb.ToString(), "1"));

            // The method name must match a public method of this object, invoked when the entry is
            // clicked.
            items.Add(new DesignerActionMethodItem(this, "LaunchSupportHome", "Support Home", "2", "Visit the BDPLite website for more support options"));
            items.Add(new DesignerActionMethodItem(this, "LaunchDocumentation", "Online Documentation", "2", "View online Documentation"));
            items.Add(new DesignerActionMethodItem(this, "LaunchForums", "Online Forums", "2", "Visit the BDPLite Forums"));
            items.Add(new DesignerActionMethodItem(this, "LaunchSamples", "Online Samples", "2", "View the BDPLite code Samples online"));
            // Shows the version of the assembly containing this list, read each time the panel
            // requests its items.
            items.Add(new DesignerActionTextItem("                                              Version " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(), "2"));

            return items;
        }
    }
}
