<%@ Page Language="C#" %>
<%@ Import Namespace="NorriTro.WebControls" %>
<script runat="server">
	void Page_Load(object sender, EventArgs e)
	{
		if (!IsPostBack)
		{
			Holidays.Dates.Add(new SpecialDate(new DateTime(2025, 12, 25), "Christmas", false, "holiday"));
			Holidays.Dates.Add(new SpecialDate(new DateTime(2025, 1, 1), "New Year", true, "holiday"));
		}
	}

	void Submit_Click(object sender, EventArgs e)
	{
		Result.Text = string.Format("Start {0:yyyy-MM-dd} IsDate={1} IsNull={2}; Lite {3:yyyy-MM-dd} IsDate={4} IsNull={5}",
			Start.SelectedDate, Start.IsDate, Start.IsNull, Lite.SelectedDate, Lite.IsDate, Lite.IsNull);
		foreach (TimePicker t in new TimePicker[] { MultipleTextBox, SingleTextBox, MultipleDropDownList, SingleDropDownList })
			Result.Text += string.Format("; {0} {1} IsTime={2}", t.ID, t.SelectedTime, t.IsTime);
	}
</script>
<!DOCTYPE html>
<html>
<head><title>NorriTro.WebControls</title></head>
<body>
	<form runat="server">
		<div>Date: <bdp:BasicDatePicker ID="Start" runat="server" DisplayType="TextBoxAndButton" DateFormat="yyyy-MM-dd" SpecialDatesID="Holidays" /></div>
		<div>Lite: <bdp:BDPLite ID="Lite" runat="server" /></div>
		<div>Label: <bdp:BasicDatePicker ID="Shown" runat="server" DisplayType="LabelAndButton" /></div>
		<div>MultipleTextBox: <bdp:TimePicker ID="MultipleTextBox" runat="server" DisplayType="MultipleTextBox" /></div>
		<div>SingleTextBox: <bdp:TimePicker ID="SingleTextBox" runat="server" DisplayType="SingleTextBox" /></div>
		<div>MultipleDropDownList: <bdp:TimePicker ID="MultipleDropDownList" runat="server" DisplayType="MultipleDropDownList" /></div>
		<div>SingleDropDownList: <bdp:TimePicker ID="SingleDropDownList" runat="server" DisplayType="SingleDropDownList" /></div>
		<div>
			<bdp:DateRequiredValidator ID="StartRequired" runat="server" ControlToValidate="Start" ErrorMessage="Enter a date." />
			<bdp:DateRangeValidator ID="StartRange" runat="server" ControlToValidate="Start" MinimumDate="2025-01-01" MaximumDate="2025-12-31" ErrorMessage="The date must be in 2025." />
			<bdp:DateCompareValidator ID="LiteCompare" runat="server" ControlToValidate="Lite" ControlToCompare="Start" Operator="GreaterThanEqual" ErrorMessage="Lite must not be before the date." />
			<bdp:TimeCompareValidator ID="TimeCompare" runat="server" ControlToValidate="SingleTextBox" TimeToCompare="09:00:00" Operator="GreaterThanEqual" ErrorMessage="SingleTextBox must be 9:00 AM or later." />
		</div>
		<bdp:SpecialDates ID="Holidays" runat="server">
			<Dates>
				<bdp:SpecialDate Date="2025-07-04" Text="Independence Day" />
			</Dates>
		</bdp:SpecialDates>
		<asp:Button ID="Submit" runat="server" Text="Submit" OnClick="Submit_Click" />
		<p><asp:Label ID="Result" runat="server" /></p>
	</form>
</body>
</html>
