/*
 * Checks helper utilities: number formatting with group separators, in-place shuffling, and how a
 * two-key dictionary adds inner tables when read.
 */
using System.Globalization;
using System.Linq;
using Xunit;

public class ToolsTests {
    [Fact]
    public void FormatScoreGroupsThousandsAndShuffleArrayPermutesInPlace() {
        // The culture is fixed so that the group separator is a comma.
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        Assert.Equal("1,234,567", Tools.FormatScore(1234567));

        int[] values = Enumerable.Range(0, 50).ToArray();
        int[] shuffled = Tools.ShuffleArray(values);
        // The array returned is the very array passed in, and once sorted it is 0 to 49 again, so
        // the shuffle only reorders it.
        Assert.Same(values, shuffled);
        Assert.Equal(Enumerable.Range(0, 50), shuffled.OrderBy(v => v));
    }

    [Fact]
    public void MultiKeyDictionaryIndexerAddsAnInnerTableAndContainsKeyDoesNot() {
        var dictionary = new MultiKeyDictionary<string, int, string>();
        // A lookup on a missing outer key leaves the dictionary empty.
        Assert.False(dictionary.ContainsKey("a", 1));
        Assert.Empty(dictionary);

        dictionary["a"][1] = "one";
        Assert.True(dictionary.ContainsKey("a", 1));
        Assert.False(dictionary.ContainsKey("a", 2));
        // Reading the indexer for "b" adds an empty inner table too, so there are two outer keys.
        Assert.Empty(dictionary["b"]);
        Assert.Equal(2, dictionary.Count);
    }
}
