using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Resources;


namespace NorriTro.WebControls {
	/// <summary>
	/// Designer for the SpecialDates control.
	/// </summary>
	internal class SpecialDatesDesigner : ControlDesigner 
	{
		// Constructor is declared private since we don't want any consumers
		// to get an instance of this class.
		private SpecialDatesDesigner()  : base() 
		{
		}

		/// <summary>
		/// This method is used to initialize a Designer with an IComponent
		/// that it will be associated with.
		/// </summary>
		/// <param name="component">The <see cref="IComponent"/> to associate with the 
		/// Designer.</param>
		/// <exception cref="ArgumentException">The specified component is not an SpecialDates instance.</exception>
		public override void Initialize(IComponent component) 
		{
			// Check to see if the passed-in component is indeed OUR control so
			// that we don't try and use this with some other component.
			if (!(component is SpecialDates)) 
			{
				// The type is checked before base.Initialize, so a wrong component is rejected
				// before the designer binds to it.
				throw new ArgumentException("Component must be a SpecialDates Control", "component");
			}

			// Now defer to our base class.
			base.Initialize(component);

		}


		/// <summary>
		/// This method retrieves the design time HTML that this Designer uses 
		/// to provide it's design time UI.
		/// </summary>
		/// <returns>Design time HTML.</returns>
		public override string GetDesignTimeHtml() 
		{
			// At run time the control emits only script, so the design surface shows a placeholder
			// instead.
			return CreatePlaceHolderDesignTimeHtml();
		}


	} // SpecialDatesDesigner

} // NorriTro.WebControls
