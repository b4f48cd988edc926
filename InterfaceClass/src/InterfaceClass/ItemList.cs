using System.Collections.Generic;
using System.Xml;

namespace InterfaceClass
{
    public class SearchResult
    //one search hit: a menu or content node and how well it matches
    {
        public XmlNode fo;
        public int fp;

        public SearchResult(XmlNode node, int priority)
        {
            fo = node;
            fp = priority;
        }
    }

    public class ItemList
    //the search hits shown, best match first
    {
        public List<SearchResult> fn = new List<SearchResult>();

        public int cf
        {
            get
            {
                return fn.Count;
            }
        }

        public void bdc()
        {
            fn.Clear();
        }

        public void bdd(SearchResult result)    //in the order found
        {
            fn.Add(result);
        }

        public void bde(SearchResult result)    //after the hits that match as well or better
        {
            int i = fn.FindIndex(r => r.fp < result.fp);
            fn.Insert(i < 0 ? fn.Count : i, result);
        }

        public void bdf(SearchResult result)
        {
            bde(result);
        }
    }
}
