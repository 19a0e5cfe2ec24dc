<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><title>NorriTro.WebControls with ASP.NET AJAX</title></head>
<body>
	<form runat="server">
		<asp:ScriptManager ID="Scripts" runat="server" />
		<bdp:BasicDatePicker ID="Start" runat="server" />
		<bdp:TimePicker ID="Time" runat="server" />
	</form>
</body>
</html>
