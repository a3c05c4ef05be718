// Example: SimpleJSON's JSONArray (src/SimpleJSON/JSONArray.cs) on the stand-in JSONNode.
// JSONArray needs no value node, so the items are arrays, told apart by how many items they hold.
using System;
using System.IO;
using SimpleJSON;

public static class Program
{
    public static void Main()
    {
        // empty, one and two hold zero, one and two empty arrays, so each item of root can later
        // be told apart by its Count alone.
        JSONArray empty = new JSONArray();
        JSONArray one = new JSONArray();
        one.Add(null, new JSONArray());
        JSONArray two = new JSONArray();
        two.Add(null, new JSONArray());
        two.Add(null, new JSONArray());

        // Arrays ignore keys: Add appends.
        JSONArray root = new JSONArray();
        root.Add(null, empty);
        root.Add(null, one);
        root.Add(null, two);
        Console.WriteLine("put in: [ empty, one, two ] (arrays holding 0, 1 and 2 empty arrays)");
        Console.WriteLine("root.Count = " + root.Count);
        Console.WriteLine("root[1] holds " + root[1].Count + " item: " + root[1]);

        // Index 7 lies past root's three items; the next line reports the type, count and text of
        // whatever node the indexer returns for it.
        JSONNode missing = root[7];
        Console.WriteLine("root[7] is a " + missing.GetType().Name + " holding " + missing.Count + " items, text \"" + missing + "\"");

        // Index 1 is the second array added, the one holding a single item; the printed Count of
        // the returned node shows which item was taken out.
        JSONNode removed = root.Remove(1);
        Console.WriteLine("root.Remove(1) gave the array holding " + removed.Count + " item; root.Count = " + root.Count);

        Console.WriteLine("ToString():");
        Console.WriteLine(root.ToString());
        Console.WriteLine("ToString(\"\"):");
        Console.WriteLine(root.ToString(""));

        MemoryStream stream = new MemoryStream();
        // Disposing the writer flushes it before the bytes are read, and MemoryStream.ToArray
        // still works after the stream has been closed.
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            root.Serialize(writer);
        }
        byte[] bytes = stream.ToArray();
        Console.WriteLine("Serialize: " + bytes.Length + " bytes (tag 01 = Array, then the item count as 4 bytes, little-endian, then the items)");
        // BitConverter.ToString joins hex pairs with dashes; swapping them for spaces prints a
        // space-separated byte dump.
        Console.WriteLine(BitConverter.ToString(bytes).Replace('-', ' '));
    }
}
