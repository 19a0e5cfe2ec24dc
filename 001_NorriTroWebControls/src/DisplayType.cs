using System;

namespace NorriTro.WebControls {
	/// <summary>
	/// Specifies the display type of the date control.
	/// </summary>
	public enum DisplayType {
		/// <summary>
		/// Combined TextBox and Button
		/// </summary>
		TextBoxAndButton,

		/// <summary>
		/// Combined TextBox and HyperLink
		/// </summary>
		TextBoxAndHyperLink,
		
		/// <summary>
		/// Combined TextBox and Image
		/// </summary>
		TextBoxAndImage,

		/// <summary>
		/// Single TextBox only
		/// </summary>
		TextBox,

		/// <summary>
		/// Combined Label and Button
		/// </summary>
		LabelAndButton,
		
		/// <summary>
		/// Combined Label and Hyperlink
		/// </summary>
		LabelAndHyperLink,

		/// <summary>
		/// Combined Label and Image
		/// </summary>
		LabelAndImage,

		/// <summary>
		/// Single Label only
		/// </summary>
		Label,

		/// <summary>
		/// Single Button only
		/// </summary>
		Button,

		/// <summary>
		/// Single Hyperlink only
		/// </summary>
		HyperLink,

		/// <summary>
		/// Single Image Only
		/// </summary>
		Image
	}
}
