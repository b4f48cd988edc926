using System.Collections.Generic;
using System.Xml;

namespace InterfaceClass
{
    public class SearchResult
    //one search hit: a menu or content node and how well it matches
    {
        public XmlNode Node;
        public int Priority;

        public SearchResult(XmlNode node, int priority)
        {
            Node = node;
            Priority = priority;
        }
    }

    public class ItemList
    //the search hits shown, best match first
    {
        public List<SearchResult> Results = new List<SearchResult>();

        public int Count
        {
            get
            {
                return Results.Count;
            }
        }

        public void Clear()
        {
            Results.Clear();
        }

        public void Add(SearchResult result)    //in the order found
        {
            Results.Add(result);
        }

        public void InsertByPriority(SearchResult result)    //after the hits that match as well or better
        {
            // The first hit with a strictly lower priority. For priorities [3,2,2,1], a new 2 goes
            // at index 3, after both 2s.
            int i = Results.FindIndex(r => r.Priority < result.Priority);
            Results.Insert(i < 0 ? Results.Count : i, result);
        }

        public void AddByPriority(SearchResult result)
        {
            InsertByPriority(result);
        }
    }
}
