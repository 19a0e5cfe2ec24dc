/*
 * Offers the sorted IDs of the SpecialDates controls in the design container as suggested values
 * for a string property. Because the list is not exclusive, typed text is still accepted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace NorriTro.WebControls
{
	internal class SpecialDatesConverter : StringConverter
	{
		public SpecialDatesConverter()
		{
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return false;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// Outside a designer there is no container, so null is returned and no dropdown
			// appears.
			if (context == null || context.Container == null)
				return null;

			// get all of the controls
			object[] controlIDs = GetControls(context.Container);

			if (controlIDs != null)
			{
				// return the list of IDs
				return new TypeConverter.StandardValuesCollection(controlIDs);
			}

			// none found
			return null;
		}

		private object[] GetControls(IContainer container)
		{
			ComponentCollection components = container.Components;
			ArrayList controlIDs = new ArrayList();

			foreach (IComponent component in components)
			{
				// find all SpecialDates controls in the components list
				if (component is SpecialDates)
				{
					SpecialDates control = (SpecialDates)component;
					// Only controls with a non-empty ID are listed; Comparer.Default then orders
					// them using the current culture's string comparison.
					if (control.ID != null && control.ID.Length > 0)
						controlIDs.Add(string.Copy(control.ID));
				}
			}
			// sort the values
			controlIDs.Sort(System.Collections.Comparer.Default);
			return controlIDs.ToArray();
		}
	}

}
