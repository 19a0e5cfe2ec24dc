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
            if (context != null && context.Container != null)
            {
                object[] objArr1 = GetControls(context.Container); 

                if (objArr1 != null)
                {
                    return new StandardValuesCollection(objArr1);
                }
            }
            return null;
        }

        private object[] GetControls(IContainer container)
        {
            ComponentCollection components = container.Components;
            ArrayList list1 = new ArrayList();
            foreach (IComponent component1 in components)
            {
                if ((component1 is TimePicker))
                {
                    TimePicker picker1 = (TimePicker)component1;
                 
                    if ((picker1.ID != null) && (picker1.ID.Length > 0))
                    {
                        list1.Add(string.Copy(picker1.ID));
                    }
                }
            }
            list1.Sort(Comparer.Default);

            return list1.ToArray();
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
