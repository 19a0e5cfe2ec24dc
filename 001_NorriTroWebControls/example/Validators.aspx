<%@ Page Language="C#" %>
<script runat="server">
	void Check(object sender, ServerValidateEventArgs e)
	{
		e.IsValid = e.Value.EndsWith("2024");
	}

	void CheckBoth(object sender, ServerValidateEventArgs e)
	{
		e.IsValid = A.IsNull || !B.IsNull;
	}
</script>
<!DOCTYPE html>
<html>
<head><title>NorriTro.WebControls validators</title></head>
<body>
	<form runat="server">
		<bdp:BasicDatePicker ID="A" runat="server" />
		<bdp:BasicDatePicker ID="B" runat="server" />
		<bdp:TimePicker ID="T" runat="server" DisplayType="SingleTextBox" />
		<bdp:TimePicker ID="U" runat="server" DisplayType="SingleTextBox" />
		<bdp:DateRequiredValidator ID="Req" runat="server" ControlToValidate="A" ErrorMessage="A is required." />
		<bdp:DateCompareValidator ID="Cmp" runat="server" ControlToValidate="A" ControlToCompare="B" Operator="LessThan" ErrorMessage="A must be before B." />
		<bdp:DateCompareValidator ID="CmpC" runat="server" ControlToValidate="A" DateToCompare="2025-06-01" Operator="GreaterThanEqual" ErrorMessage="A must be from June 1, 2025." />
		<bdp:DateRangeValidator ID="Rng" runat="server" ControlToValidate="A" MinimumDate="2025-01-01" MaximumDate="2025-12-31" ErrorMessage="A must be in 2025." />
		<bdp:IsDateValidator ID="IsD" runat="server" ControlToValidate="B" ErrorMessage="B is no date." />
		<bdp:CompareValidator ID="OCmp" runat="server" ControlToValidate="A" ControlToCompare="B" Operator="LessThan" ErrorMessage="A must be before B." />
		<bdp:RangeValidator ID="ORng" runat="server" ControlToValidate="A" MinimumDate="2025-01-01" MaximumDate="2025-12-31" ErrorMessage="A must be in 2025." />
		<bdp:RequiredFieldValidator ID="OReq" runat="server" ControlToValidate="A" ErrorMessage="A is required." />
		<bdp:DifferenceValidator ID="Diff" runat="server" ControlToValidate="A" ControlToCompare="B" Difference="7" Operator="LessThanEqual" ErrorMessage="B must be at most 7 days after A." />
		<bdp:CustomValidator ID="Cust" runat="server" ControlToValidate="A" OnServerValidate="Check" ErrorMessage="A must be in 2024." />
		<bdp:RegularExpressionValidator ID="Re" runat="server" ControlToValidate="A" ValidationExpression="\d+/\d+/2025" ErrorMessage="A must be in 2025." />
		<bdp:IsTimeValidator ID="IsT" runat="server" ControlToValidate="U" ErrorMessage="U is no time." />
		<bdp:TimeCompareValidator ID="TCmp" runat="server" ControlToValidate="T" ControlToCompare="U" Operator="LessThan" ErrorMessage="T must be before U." />
		<bdp:TimeDifferenceValidator ID="TDiff" runat="server" ControlToValidate="T" ControlToCompare="U" Difference="3600000" Operator="GreaterThanEqual" ErrorMessage="U must be at least an hour after T." />
		<bdp:DifferenceValidator ID="DiffNo" runat="server" ControlToValidate="A" Difference="7" ErrorMessage="Nothing to compare A with." />
		<bdp:TimeDifferenceValidator ID="TDiffNo" runat="server" ControlToValidate="T" Difference="3600000" ErrorMessage="Nothing to compare T with." />
		<bdp:CustomValidator ID="CustNo" runat="server" OnServerValidate="CheckBoth" ErrorMessage="B is required when A is given." />
		<asp:Button ID="Submit" runat="server" Text="Submit" />
	</form>
</body>
</html>
