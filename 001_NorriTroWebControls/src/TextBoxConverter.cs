using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI.WebControls;

namespace NorriTro.WebControls
{
	/// <summary>
	/// TypeConverter for use within the IDE. Enables the TextBox
	/// property to offer a drop down list of the TextBox controls
	/// of the container.
	/// </summary>
	internal class TextBoxConverter : StringConverter 
	{

		public TextBoxConverter(){}


		public override StandardValuesCollection GetStandardValues(
			ITypeDescriptorContext context)
		{
			// This is a special context that offers various contextual 
			// services.
			if ((context == null) || (context.Container == null))
			{
				// Returning null means there are no standard values to offer.
				return null;
			}

			// Retrieve a collection of components from this 
			// container.
			object[] list = GetControls(context.Container);
			if (list != null)
			{
				// If there are components, return a new collection for 
				// the ValueCollection.
				return new StandardValuesCollection(list);
			}
			return null;
		}


		/// <summary>
		/// Implicit TypeConverter implementation override.
		/// </summary>
		public override bool GetStandardValuesExclusive(
			ITypeDescriptorContext context)
		{
			// Because we are implicit, we should not make them explicit to 
			// the user. (They should always be allowed to customize the property 
			// value with a value other than what is contained on the list.)
			// Therefore, make sure we override the GetStandardValuesExclusive 
			// method to return false.
			return false;
		}


		/// <summary>
		/// Implicit TypeConverter implementation override.
		/// </summary>
		public override bool GetStandardValuesSupported(
			ITypeDescriptorContext context)
		{
			// Together with the non-exclusive setting, the list is offered but any typed value is
			// still accepted.
			return true;
		}

		/// <summary>
		/// This method uses the IContainer reference to retrieve the components when 
		/// they're on the form. 
		/// The IDs are added to an ArrayList 
		/// (so that we don't have to know the count of the arrays that will 
		/// come back from the TypeConverter).
		///
		/// This routine will look at each componennt. If they are the TextBox type and 
		/// have an ID, then we add the ID to the list. The list is sorted and 
		/// "Default" is inserted as the first entry.
		/// </summary>
		private object[] GetControls(IContainer container)
		{
			ComponentCollection cc = container.Components;
			ArrayList listItems = new ArrayList();
			foreach (IComponent component in cc)
			{
				if (component is TextBox)
				{
					TextBox tb = (TextBox)component;
					// Only TextBox components with a non-empty ID are listed.
					if (tb.ID != null && tb.ID.Length > 0)
					{
						listItems.Add(String.Copy(tb.ID));
					}
				}
			}

			// Sorting happens before "Default" is inserted, so "Default" is always first whatever
			// the IDs are.
			listItems.Sort(Comparer.Default);
			listItems.Insert(0, "Default");
			return listItems.ToArray();
		}
	} // TextBoxConverter
}
