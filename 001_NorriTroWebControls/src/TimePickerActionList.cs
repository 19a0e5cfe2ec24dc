/*
 * Builds the design-time smart tag panel for a TimePicker. GetSortedActionItems groups items under
 * two headers through the category strings "1" and "2". Property items are bound by name to the
 * ID, TimeFormat and DisplayType wrappers, and method items are bound by name to the Launch
 * methods. A text line shows the executing assembly's version. The wrapper getters read the
 * control directly, while the setters go through its PropertyDescriptor.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;

namespace NorriTro.WebControls
{
	#region "Smart Tag classes"

	class TimePickerActionList : DesignerActionList
	{	
		TimePicker timePicker;
		
		DesignerActionUIService designerActionUISvc = null;

		public TimePickerActionList(IComponent component)
			: base(component)
		{
			timePicker = component as TimePicker;
			designerActionUISvc =
				GetService(typeof(DesignerActionUIService)) as
					DesignerActionUIService;
		}

		/// <summary>
		/// Looks up a TimePicker property through TypeDescriptor and throws ArgumentException for
		/// an unknown name rather than returning null.
		/// </summary>
		private PropertyDescriptor GetPropertyByName(String name)
		{
			PropertyDescriptor prop =
				TypeDescriptor.GetProperties(timePicker)[name];

			if (prop == null)
			{
				throw new ArgumentException("Matching TimePicker property not found.", name);
			}
			return prop;
		}

		public String ID
		{
			get { return timePicker.ID; }
			// Setting through the descriptor rather than on the control raises the designer's
			// component-change notifications, so the edit is persisted to the markup and can be
			// undone.
			set { GetPropertyByName("ID").SetValue(timePicker, value); }
		}

		public String TimeFormat
		{
			get { return timePicker.TimeFormat; }
			set { GetPropertyByName("TimeFormat").SetValue(timePicker, value); }
		}

		public TimePickerDisplayType DisplayType
		{
			get { return timePicker.DisplayType; }
			set { GetPropertyByName("DisplayType").SetValue(timePicker, value); }
		}

		// Support stuff
		public void LaunchSupportHome()
		{
			// Opens the link with the system's default handler; each Launch method is tied to its
			// smart-tag entry only by its method name string.
			System.Diagnostics.Process.Start("http://www.vendor.example/support/");
		}

		public void LaunchForums()
		{
			System.Diagnostics.Process.Start("http://www.vendor.example/forums/");
		}

		public void LaunchDocumentation()
		{
			System.Diagnostics.Process.Start("http://www.vendor.example/documentation/");
		}

		public void LaunchSamples()
		{
			System.Diagnostics.Process.Start("http://www.vendor.example/samples/");
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{	  
			DesignerActionItemCollection items = new DesignerActionItemCollection();

			// Add the header items
			items.Add(new DesignerActionHeaderItem("Appearance", "1"));
			// Each item below is placed under the header whose category string it repeats.
			items.Add(new DesignerActionHeaderItem("Support", "2"));

			// Add normal methods/properties
			items.Add(new DesignerActionPropertyItem("ID", "ID", "1", "Change the ID of the control"));
			items.Add(new DesignerActionPropertyItem("TimeFormat", "TimeFormat", "1", "Change the format of the time displayed"));
			items.Add(new DesignerActionPropertyItem("DisplayType", "DisplayType", "1", "Change the combination of controls that will be displayed" + Environment.NewLine + "Default is \"SingleDropDownList\""));
			
			// Add Documentation/Support/Community methods/properties
			items.Add(new DesignerActionMethodItem(this, "LaunchSupportHome", "Support Home", "2", "Visit the TimePicker website for more support options"));
			items.Add(new DesignerActionMethodItem(this, "LaunchDocumentation", "Online Documentation", "2", "View online Documentation"));
			items.Add(new DesignerActionMethodItem(this, "LaunchForums", "Online Forums", "2", "Visit the TimePicker Forums"));
			items.Add(new DesignerActionMethodItem(this, "LaunchSamples", "Online Samples", "2", "View the TimePicker code Samples online"));
			
			// The leading spaces pad the version text within the panel.
			items.Add(new DesignerActionTextItem("                                              Version " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(), "2"));

			return items;
		}
	}
	#endregion
}
