using RalneTor;
using Xunit;

public class JSONNodeTests
{
    [Fact]
    public void TextWrittenByANodeReadsBackWithTheSameValues()
    {
        var node = new JSONNode();
        node["name"].asText = "Kim";
        node["avatar"].asInt = 3;
        node["korea"].asBool = true;
        node["tree"]["a"] = JSONNode.empty;

        var read = JSONNode.CreateFromString(node.ToString());

        Assert.Equal("Kim", read["name"].asText);
        Assert.Equal(3, read["avatar"].asInt);
        Assert.True(read["korea"].asBool);
        Assert.True(read["tree"].PropertyExists("a"));
        Assert.Null(read["tree"]["a"].data);
        Assert.False(read.PropertyExists("missing"));
    }
}
