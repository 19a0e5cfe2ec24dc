/*
 * Converts a string property into an editable dropdown listing the IDs of TimePicker components in
 * the same design-time container. GetStandardValues calls GetControls, which gathers non-empty IDs
 * and sorts them. Without a context or container it returns null, so no list is offered.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Resources;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NorriTro.WebControls
{
    internal class TimePickerConverter  : StringConverter   
    {
        public TimePickerConverter()
        {
        }

        public override StandardValuesCollection GetStandardValues( 
               ITypeDescriptorContext context)
        {
            // The container is available through the context only during design-time editing.
            if (context != null && context.Container != null)
            {
                object[] controlIDs = GetControls(context.Container); 

                if (controlIDs != null)
                {
                    return new StandardValuesCollection(controlIDs);
                }
            }
            return null;
        }

        private object[] GetControls(IContainer container)
        {
            ComponentCollection components = container.Components;
            ArrayList controlIDs = new ArrayList();
            foreach (IComponent component in components)
            {
                if (component is TimePicker)
                {
                    TimePicker picker = (TimePicker)component;
                 
                    // Pickers with a null or empty ID are skipped, so IDs "b", "" and "a" give
                    // ["a", "b"].
                    if ((picker.ID != null) && (picker.ID.Length > 0))
                    {
                        controlIDs.Add(string.Copy(picker.ID));
                    }
                }
            }
            // Comparer.Default orders the strings by the current culture.
            controlIDs.Sort(Comparer.Default);

            return controlIDs.ToArray();
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Returning false lets the property take any typed text, not only a listed ID.
            return false;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
