/*
 * Where a resource comes from: none, inline, file or embedded.
 */
namespace NorriTro.WebControls {
	public enum ResourceLocationType {
		None,
		Inline,
		File,
		Embedded
	}
}
