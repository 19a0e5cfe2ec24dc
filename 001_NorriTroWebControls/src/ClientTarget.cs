/*
 * Client rendering level choices: automatic, up-level or down-level.
 */
namespace NorriTro.WebControls {
	public enum ClientTarget {
		Auto,
		UpLevel,
		DownLevel,
	}
}
