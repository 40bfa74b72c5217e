/*
 * Uses xUnit to check how CreateTelegramButtons splits button names into keyboard rows. Rows runs
 * the activity with the given names and row width, asserts that it gave no error, and reduces the
 * result to the button texts of each row.
 */
using System.Collections.Generic;
using System.Linq;
using Activities.CreateTelegramButtons;
using Xunit;

public class KeyboardTests
{
    static string[][] Rows(int countInLine, params string[] names)
    {
        var activity = new CreateTelegramButtons { ButtonsName = names.ToList(), CountInLine = countInLine };
        activity.Execute(null);
        Assert.Null(activity.Error);
        return activity.KeyboardButton.Select(row => row.Select(b => b.Text).ToArray()).ToArray();
    }

    [Fact]
    public void NamesAreSplitIntoRowsInTheirOrder()
    {
        // Five names at two per row give rows of 2, 2 and 1; four names give two full rows and no
        // empty row after them.
        Assert.Equal(new[] { new[] { "a", "b" }, new[] { "c", "d" }, new[] { "e" } }, Rows(2, "a", "b", "c", "d", "e"));
        Assert.Equal(new[] { new[] { "a", "b" }, new[] { "c", "d" } }, Rows(2, "a", "b", "c", "d"));
    }

    [Fact]
    public void RowCountUnderOneGivesError()
    {
        var activity = new CreateTelegramButtons { ButtonsName = new List<string> { "a" }, CountInLine = 0 };
        activity.Execute(null);
        Assert.Null(activity.KeyboardButton);
        Assert.StartsWith("Количество кнопок в ряду не может быть меньше единицы!", activity.Error);
    }
}
