/*
 * Holds one page of query results: the total hit count, the page size and the rows as strings.
 */
using System;
using System.Collections.Generic;


namespace SaciEntities.Indexer
{
    [Serializable]
    public class QueryViewerRows
    {

        public int totalHits = 0;
        public int sizePage = 0;
        public List<string> rows = new List<string>();
    }
}
