// Stand-in for SimpleJSON's JSONLazyCreator, written from JSONArray's calls; not the published library.
namespace SimpleJSON
{
    /// <summary>
    /// Placeholder that a node returns for a missing item. Reading from it gives null or empty;
    /// a value assigned into it is added to the node that made it.
    /// </summary>
    public class JSONLazyCreator : JSONNode
    {
        private JSONNode m_Node;

        public JSONLazyCreator(JSONNode aNode)
        {
            m_Node = aNode;
        }

        public override JSONNode this[int aIndex]
        {
            set { m_Node.Add(null, value); }
        }

        public override JSONNode this[string aKey]
        {
            set { m_Node.Add(aKey, value); }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            m_Node.Add(aKey, aItem);
        }
    }
}
