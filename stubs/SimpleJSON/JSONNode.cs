// Stand-in for SimpleJSON's JSONNode, written from what src/SimpleJSON/JSONArray.cs overrides and calls; not the published library.
namespace SimpleJSON
{
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Base of every node. On its own it holds nothing: reads give null or empty, writes are ignored.
    /// </summary>
    public class JSONNode
    {
        public virtual JSONNode this[int aIndex]
        {
            get { return null; }
            set { }
        }

        public virtual JSONNode this[string aKey]
        {
            get { return null; }
            set { }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        public virtual void Add(string aKey, JSONNode aItem)
        {
        }

        /// <summary>Removes the item at aIndex and returns it; null when there is none.</summary>
        public virtual JSONNode Remove(int aIndex)
        {
            return null;
        }

        /// <summary>Removes aNode if present and returns it.</summary>
        public virtual JSONNode Remove(JSONNode aNode)
        {
            return aNode;
        }

        public virtual IEnumerable<JSONNode> Childs
        {
            get { yield break; }
        }

        public override string ToString()
        {
            return "";
        }

        /// <summary>Indented text; each nested level adds to aPrefix.</summary>
        public virtual string ToString(string aPrefix)
        {
            return ToString();
        }

        /// <summary>Writes the node's binary form; an empty node writes nothing.</summary>
        public virtual void Serialize(BinaryWriter aWriter)
        {
        }
    }
}
