// Stand-in for SimpleJSON's JSONBinaryTag, written from JSONArray's calls; not the published library.
namespace SimpleJSON
{
    /// <summary>First byte of a node's binary form.</summary>
    public enum JSONBinaryTag
    {
        Array = 1,
    }
}
