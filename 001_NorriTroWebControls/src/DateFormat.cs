namespace NorriTro.WebControls {
	/// <summary>
	/// Specifies the date format used for format the text in the control.
	/// </summary>
	public enum DateFormat {
		/// <summary>
		/// Default custom pattern.
		/// </summary>
		Default,

		/// <summary>
		/// Long date pattern.
		/// </summary>
		LongDate,

		/// <summary>
		/// Short date pattern.
		/// </summary>
		ShortDate
	}
}
