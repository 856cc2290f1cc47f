// Job 15: the dropdown sample.
using Xunit;

public class DropdownTests
{
    [Fact]
    public void ButtonShowsAnErrorUntilThePlaceholderDropdownHasAValue()
    {
        Play.Load("DropdownSample");
        Play.Run("select Dropdown 2", "click OnButtonClick");
        Assert.Equal("Error: Please make a selection", Play.Text("Text"));
        // Once the placeholder dropdown has index 1, the text lists both picked indices: the first
        // dropdown's 2, then this 1.
        Play.Run("select DropdownWithPlaceholder 1", "click OnButtonClick");
        Assert.Equal("Selected values:\n2 - 1", Play.Text("Text"));
    }
}
