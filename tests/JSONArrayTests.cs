/*
 * Checks SimpleJSON arrays: appending keeps order, reading an index past the end gives a lazy
 * creator, Remove shifts later items, text comes in compact and indented forms, and binary output
 * matches a fixed byte table. The second test shows that assigning through a missing item appends
 * to the array.
 */
using System.IO;
using SimpleJSON;
using Xunit;

public class JSONArrayTests
{
    [Fact]
    public void KeepsOrderRemovesAndWritesTextAndBytes()
    {
        JSONArray empty = new JSONArray();
        JSONArray one = new JSONArray();
        one.Add(null, new JSONArray());
        JSONArray two = new JSONArray();
        two.Add(null, new JSONArray());
        two.Add(null, new JSONArray());
        JSONArray root = new JSONArray();
        root.Add(null, empty);
        root.Add(null, one);
        root.Add(null, two);

        Assert.Same(one, root[1]);
        // An index past the end gives a JSONLazyCreator instead of throwing.
        Assert.IsType<JSONLazyCreator>(root[7]);
        // Remove returns the removed node, and the items after it move down.
        Assert.Same(one, root.Remove(1));
        Assert.Equal(new JSONNode[] { empty, two }, root.Childs);

        Assert.Equal("[ [  ], [ [  ], [  ] ] ]", root.ToString());
        // Passing a prefix gives the indented form with line breaks.
        Assert.Equal("[ \n   [ \n   ], \n   [ \n      [ \n      ], \n      [ \n      ]\n   ]\n]", root.ToString(""));

        MemoryStream stream = new MemoryStream();
        root.Serialize(new BinaryWriter(stream));
        byte[] expected =
        {
            1, 2, 0, 0, 0,
            1, 0, 0, 0, 0,
            1, 2, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0,
        };
        Assert.Equal(expected, stream.ToArray());
    }

    [Fact]
    public void MissingItemAddsToItsArrayWhenAssigned()
    {
        JSONArray root = new JSONArray();
        JSONArray item = new JSONArray();
        // Assigning through the missing item and its key appends item itself to root at index 0,
        // not at 3.
        root[3]["key"] = item;
        Assert.Equal(1, root.Count);
        Assert.Same(item, root[0]);
    }
}
