using GSSNiceJson;
using Xunit;

public class GoogleSheetTests
{
    private const string Rows = @"[
        {""0"": ""Prices:Shop"", ""1"": ""10""},
        {""1"": ""20""},
        {""0"": ""No colon here""},
        {""0"": ""Ends with a colon:""},
        {""0"": ""Table:Garage""},
        {""0"": ""Again:Shop""}
    ]";

    private static JsonArray Parse() => (JsonArray)JsonNode.ParseJsonString(Rows);

    [Fact]
    public void SubtablesStartAtRowsWhoseTitleHasAColon()
    {
        var sheet = new GoogleSheet(Parse(), true);

        Assert.Equal(4, sheet.GetStartingRowForSubtable(GoogleSheet.SubtableId.Garage));
        Assert.Equal("20", (string)sheet.Rows[1]["1"]);
    }

    [Fact]
    public void ARepeatedSubtableKeepsTheLastRow()
    {
        var sheet = new GoogleSheet(Parse(), true);

        Assert.Equal(5, sheet.GetStartingRowForSubtable(GoogleSheet.SubtableId.Shop));
    }

    [Fact]
    public void AnAbsentSubtableGivesZeroAndUnconfiguredSubtablesGiveMinusOne()
    {
        Assert.Equal(0, new GoogleSheet(Parse(), true).GetStartingRowForSubtable(GoogleSheet.SubtableId.Ads));
        Assert.Equal(-1, new GoogleSheet(Parse(), false).GetStartingRowForSubtable(GoogleSheet.SubtableId.Garage));
    }
}
