/*
 * Whether an image comes from a file or an embedded resource.
 */
namespace NorriTro.WebControls {
	public enum ImageLocationType {
		File,
		Embedded
	}
}
