using System.Web.UI;

// The client scripts and images embedded in the assembly, served through WebResource.axd.
[assembly: WebResource("NorriTro.WebControls.Scripts.elroria.js", "text/javascript")]
[assembly: WebResource("NorriTro.WebControls.Scripts.specialdates.js", "text/javascript")]
[assembly: WebResource("NorriTro.WebControls.Scripts.validation.js", "text/javascript")]
[assembly: WebResource("NorriTro.WebControls.Resources.blank.gif", "image/gif")]
