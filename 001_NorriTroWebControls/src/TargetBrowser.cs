namespace NorriTro.WebControls {
	/// <summary>
	/// Specifies the target browser type.
	/// </summary>
	public enum TargetBrowser {
		/// <summary>
		/// Automatically detect client browser information.
		/// </summary>
		Auto,

		/// <summary>
		/// Render client side behaviors.
		/// </summary>
		UpLevel,

		/// <summary>
		/// Prevent rendering client side behaviors.
		/// </summary>
		DownLevel
	}
}
