/*
 * Supplies the smart-tag panel that the designer shows for a BasicDatePicker. GetSortedActionItems
 * returns headers, property rows, text blocks and link-style method rows, and the panel binds each
 * row by name to a public property or method of this class. Property getters read the control
 * directly, while setters go through the control's property descriptors so the design host sees
 * the change as a normal property edit. The Support rows start a process for a web address on the
 * machine running the designer.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Text;
using System.Diagnostics;


namespace NorriTro.WebControls {

    /// <summary>
    /// Defines DesignerActionList-derived class for VS 2005.
    /// </summary>
    internal class BasicDatePickerActionList : DesignerActionList {

        // Underlying control.
        private BasicDatePicker bdp = null;

        // DesignerActionUIService of the designer host.
        private DesignerActionUIService designerActionUISvc = null;

        public BasicDatePickerActionList(IComponent component) 
            : base(component) {
            
            // The 'as' cast yields null for any component that is not a BasicDatePicker, and every
            // getter and GetPropertyByName below depend on this field being set.
            bdp = component as BasicDatePicker;
            designerActionUISvc = 
                GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;

        } // constructor


        // Util method for binding properties.
        private PropertyDescriptor GetPropertyByName(String name) {
            
            PropertyDescriptor p;
            // The descriptor collection's indexer returns null for an unknown name rather than
            // throwing, which is why the null check follows.
            p = TypeDescriptor.GetProperties(bdp)[name];
            if (p == null) {
                // A setter whose string does not match a real control property fails here, when
                // the value is set, with the bad name passed as the parameter name.
                throw new ArgumentException("Matching BasicDatePicker property not found.", 
                                            name);
            }

            return p;

        } // GetPropertyByName

        public string ID {
            get {
               return bdp.ID; 
            }
            set {
                // Setting through the descriptor instead of assigning bdp.ID lets the designer
                // record and persist the edit; the string must match the property name exactly.
                GetPropertyByName("ID").SetValue(bdp, value);
            }
        } 

        public string DateFormat {
            get {
               return bdp.DateFormat; 
            }
            set {
                GetPropertyByName("DateFormat").SetValue(bdp, value);
            }
        } 

        public bool ReadOnly {
            get {
               return bdp.ReadOnly; 
            }
            set {
                GetPropertyByName("ReadOnly").SetValue(bdp, value);
            }
        } 

        public bool AutoPostBack {
            get {
               return bdp.AutoPostBack; 
            }
            set {
                GetPropertyByName("AutoPostBack").SetValue(bdp, value);
            }
        } 

        public DatePickerDisplayType DisplayType {
            get {
               return bdp.DisplayType; 
            }
            set {
                GetPropertyByName("DisplayType").SetValue(bdp, value);
            }
        } 

        // Methods to launch URLs from top action menu.
        public void LaunchSupportHome() {
            // With the default shell execution, starting a URL opens it in the default browser.
            Process.Start("http://www.vendor.example/support/");
        }

        public void LaunchForums() {
            Process.Start("http://www.vendor.example/forums/");
        }

        public void LaunchDocumentation() {
            Process.Start("http://www.vendor.example/documentation/");
        }

        public void LaunchSamples() {
            Process.Start("http://www.vendor.example/samples/");
        }


        // Display DesignerActionList items.
        public override DesignerActionItemCollection GetSortedActionItems() {

            DesignerActionItemCollection actionItems = new DesignerActionItemCollection();

            // Provide header items to separate the various categories.
            actionItems.Add(new DesignerActionHeaderItem("Appearance", "1"));
            // The second argument of each header is its category; later items tagged "1" are
            // grouped under Appearance and items tagged "2" under Support.
            actionItems.Add(new DesignerActionHeaderItem("Support", "2"));

            // Add DesignerActionPropertyItem-derived items for 
            // supported properties.
            actionItems.Add(new DesignerActionPropertyItem("ID", 
                "ID", "1", "Change the ID of the control"));


            // The first argument must match a public property of this class, because the panel
            // reads and writes the value through it by name.
            actionItems.Add(new DesignerActionPropertyItem("DateFormat", 
                "DateFormat", "1", 
                "Change the format of the date displayed in the TextBox"));

            // Add a text block displaying available DateFormat options.
            StringBuilder tb = new StringBuilder(255);
            // The leading spaces are the only indentation the text gets in the panel.
            tb.Append("                       Other DateFormat values" + 
                       System.Environment.NewLine);
            tb.Append("                           d = ShortDatePattern" + 
                       System.Environment.NewLine);
            tb.Append("                           D = LongDatePattern" + 
                       System.Environment.NewLine);

            actionItems.Add(new DesignerActionTextItem(tb.ToString(), "1"));


            actionItems.Add(new DesignerActionPropertyItem("DisplayType", 
                "DisplayType", "1", 
                "Change the combination of controls that will be displayed" + System.Environment.NewLine + "Default is \"TextBoxAndImage\""));

            actionItems.Add(new DesignerActionPropertyItem("ReadOnly", 
                "ReadOnly", "1", 
                "Set the date pickers TextBox to ReadOnly"));


            actionItems.Add(new DesignerActionPropertyItem("AutoPostBack", 
                "Enable AutoPostBack", "1", 
                "Enable AutoPostBack. Double-Click on Date Picker to hook up Event Handler."));

            // The member name must match a public method of this class; the panel calls it when
            // the link is clicked.
            actionItems.Add(new DesignerActionMethodItem(this, 
                "LaunchSupportHome", 
                "Support Home", "2", 
                "Visit the BasicDatePicker website for more support options"));

            actionItems.Add(new DesignerActionMethodItem(this, 
                "LaunchDocumentation", 
                "Online Documentation", "2", 
                "View online Documentation"));

            actionItems.Add(new DesignerActionMethodItem(this, 
                "LaunchForums", 
                "Online Forums", "2", 
                "Visit the BasicDatePicker Forums"));

            actionItems.Add(new DesignerActionMethodItem(this, 
                "LaunchSamples", 
                "Online Samples", "2", 
                "View the BasicDatePicker code Samples online"));


            // Shows the version of the assembly that contains this class, which is the one that
            // ran this code.
            actionItems.Add(new DesignerActionTextItem(
                "                                              Version " + 
                Assembly.GetExecutingAssembly().GetName().Version.ToString(), 
                "2"));

            return actionItems;

        } // GetSortedActionItems

    }

} // NorriTro.WebControls
