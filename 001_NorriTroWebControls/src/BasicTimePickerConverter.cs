/*
 * Offers the IDs of the TimePicker controls on the design surface as a dropdown for a string
 * property in the property grid. GetStandardValues takes the components from the descriptor
 * context's container, and GetControls filters, copies and sorts their IDs. The list is not
 * exclusive, so the user may still type any other ID.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Security.Permissions;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NorriTro.WebControls
{
	#region BasicTimePickerConverter
	
	internal class BasicTimePickerConverter : StringConverter
	{
		#region constructors

		public BasicTimePickerConverter() { }

		#endregion

		#region helpers

		private object[] GetControls(IContainer container)
		{
			ComponentCollection components = container.Components;
			ArrayList controlIDs = new ArrayList();

			foreach (IComponent component in components)
			{
				// find all TimePicker controls in the components list		
				if (component is TimePicker)
				{
					TimePicker control = (TimePicker) component;
					// Controls with a null or empty ID are skipped, since they cannot be
					// referenced by ID.
					if (control.ID != null && control.ID.Length > 0)
						controlIDs.Add(string.Copy(control.ID));
				}
			}
			// sort the values
			controlIDs.Sort(System.Collections.Comparer.Default);
			return controlIDs.ToArray();
		}

		#endregion

		#region overrides

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if (context == null || context.Container == null) 
				return null;

			// get all of the controls
			object[] controlIDs = GetControls(context.Container);

			// ArrayList.ToArray returns an empty array rather than null, so with no TimePickers
			// the grid gets an empty list.
			if (controlIDs != null)
			{
				// return the list of IDs
				TypeConverter.StandardValuesCollection values = new TypeConverter.StandardValuesCollection(controlIDs);
				return values;
			}

			// none found
			return null;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return false;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		#endregion
	}
	#endregion
}
