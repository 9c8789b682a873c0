using System.Collections.Generic;
using Newtonsoft.Json;

namespace Mango.Models
{
    /// <summary>
    /// Paging data.
    /// </summary>
    public class PagingData<T>
    {
        /// <summary>
        /// Gets or sets the edges.
        /// </summary>
        /// <value>The edges.</value>
        [JsonProperty("edges")]
        public List<Edge<T>> Edges  { get; set; } 

        /// <summary>
        /// Gets or sets the page info.
        /// </summary>
        /// <value>The page info.</value>
        [JsonProperty("pageInfo")]
        public PageInfo PageInfo { get; set; } 

        /// <summary>
        /// Gets or sets the total count.
        /// </summary>
        /// <value>The total count.</value>
        [JsonProperty("totalCount")]
        public int TotalCount { get; set; }


        /// <summary>
        /// Gets or sets the name of the type.
        /// </summary>
        /// <value>The name of the type.</value>
        [JsonProperty("__typeName")]
        public string TypeName { get; set; }
    }

    /// <summary>
    /// Edge.
    /// </summary>
    public class Edge<T>
    {
        /// <summary>
        /// Gets or sets the cursor.
        /// </summary>
        /// <value>The cursor.</value>
        [JsonProperty("cursor")]
        public string Cursor { get; set; }

        /// <summary>
        /// Gets or sets the node.
        /// </summary>
        /// <value>The node.</value>
        [JsonProperty("node")]
        public T Node { get; set; }

        /// <summary>
        /// Gets or sets the name of the type.
        /// </summary>
        /// <value>The name of the type.</value>
        [JsonProperty("__typeName")]
        public string TypeName { get; set; }
    }

    /// <summary>
    /// Page info.
    /// </summary>
    public class PageInfo
    {
        /// <summary>
        /// Gets or sets the end cursor.
        /// </summary>
        /// <value>The end cursor.</value>
        [JsonProperty("endCursor")]
        public string EndCursor { get; set; }

        /// <summary>
        /// Gets or sets the has next page.
        /// </summary>
        /// <value>The has next page.</value>
        [JsonProperty("hasNextPage")]
        public bool HasNextPage { get; set; }

        /// <summary>
        /// Gets or sets the has previous page.
        /// </summary>
        /// <value>The has previous page.</value>
        [JsonProperty("hasPreviousPage")]
        public bool HasPreviousPage { get; set; }

        /// <summary>
        /// Gets or sets the start cursor.
        /// </summary>
        /// <value>The start cursor.</value>
        [JsonProperty("StartCursor")]
        public string StartCursor { get; set; }

        /// <summary>
        /// Gets or sets the name of the type.
        /// </summary>
        /// <value>The name of the type.</value>
        [JsonProperty("__typeName")]
        public string TypeName { get; set; }
    }

    /// <summary>
    /// Paging list data.
    /// </summary>
    public class PagingListData<T>
    {
        /// <summary>
        /// Gets or sets the cursor.
        /// </summary>
        /// <value>The cursor.</value>
        public string Cursor { get; set; }

        /// <summary>
        /// Gets or sets the total count.
        /// </summary>
        /// <value>The total count.</value>
        public int TotalCount { get; set; }

        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        /// <value>The items.</value>
        public List<T> Items { get; set; } = new List<T>();
    }
}
