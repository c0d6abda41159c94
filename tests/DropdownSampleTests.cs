/*
 * Plays the DropdownSample scene in a game process, selecting indices on both dropdowns and
 * clicking, then checks the printed selection and the no-selection error.
 */
using Xunit;

public class DropdownSampleTests
{
    [Fact]
    public void ShowsBothSelectedIndicesOrTheErrorWithoutASelection()
    {
        string output = PlayRun.Run("DropdownSample", "select DropdownWithoutPlaceholder 2; select DropdownWithPlaceholder 0; call DropdownSample OnButtonClick; show; "
            + "select DropdownWithPlaceholder -1; call DropdownSample OnButtonClick; show");
        Assert.Equal("Text: Selected values:\\n2 - 0\nText: Error: Please make a selection\n", output);
    }
}
