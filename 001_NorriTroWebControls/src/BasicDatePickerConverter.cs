/*
 * Offers a drop-down of date picker IDs for a string property in the property grid.
 * GetStandardValues gathers the IDs of every BasicDatePicker or BDPLite in the design container,
 * skipping controls without an ID, and sorts them; because GetStandardValuesExclusive returns
 * false, the user may still type any other value.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Web.UI;

namespace NorriTro.WebControls {
	internal class BasicDatePickerConverter : StringConverter {
		public BasicDatePickerConverter() : base () { }

		private object[] GetControls(IContainer container) {
			ComponentCollection components = container.Components;
			ArrayList standardControls = new ArrayList();

			foreach(IComponent component in components) {
				if(component is BasicDatePicker || component is BDPLite) {
					Control control = (Control)component;

					if(control.ID != null && control.ID.Length > 0)
						standardControls.Add(string.Copy(control.ID));
				}
			}

			standardControls.Sort(Comparer.Default);

			return standardControls.ToArray();
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) {
			// Without a design container there is nothing to scan, so no list is offered.
			if(context == null || context.Container == null) 
				return null;
			
			object[] controls = GetControls(context.Container);

			if(controls != null) {
				StandardValuesCollection values = new StandardValuesCollection(controls);
				return values; 
			}

			return null;
		}
		
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) {
			return false;
		}
		
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
			return true;
		}	
	}
}
