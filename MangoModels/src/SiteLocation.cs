using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Skyline.Forms;

namespace Mango.Models
{
    /// <summary>
    /// Site location.
    /// </summary>
    public class SiteLocation : BaseModel
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is root.
        /// </summary>
        /// <value><c>true</c> if this instance is root; otherwise, <c>false</c>.</value>
        [JsonProperty("isRoot")]
        public bool? IsRoot { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the child ids.
        /// </summary>
        /// <value>The child ids.</value>
        [JsonProperty("ChildIds")]
        public List<int> ChildIds { get; set; }

        /// <summary>
        /// Gets or sets the parent identifier.
        /// </summary>
        /// <value>The parent identifier.</value>
        [JsonProperty("parentId")]
        public int? ParentId { get; set; }

        /// <summary>
        /// Gets or sets the has people counter.
        /// </summary>
        /// <value>The has people counter.</value>
        [JsonProperty("hasPeopleCounter")]
        public bool? HasPeopleCounter { get; set; }

        /// <summary>
        /// Gets or sets the bread crumb.
        /// </summary>
        /// <value>The bread crumb.</value>
        public string BreadCrumb { get; set; }

        /// <summary>
        /// Gets or sets the state of the location.
        /// </summary>
        /// <value>The state of the location.</value>
        [JsonProperty("locationState")]
        public LocationState LocationState { get; set; }
    }

    /// <summary>
    /// Site location tree item.
    /// </summary>
    public class SiteLocationTreeItem
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the breadcrumb.
        /// </summary>
        /// <value>The breadcrumb.</value>
        public string Breadcrumb { get; set; }

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>The parent.</value>
        public SiteLocationTreeItem Parent { get; set; }

        /// <summary>
        /// Gets or sets the children.
        /// </summary>
        /// <value>The children.</value>
        public List<SiteLocationTreeItem> Children { get; set; } = new List<SiteLocationTreeItem>();

        /// <summary>
        /// Gets or sets the has people counter.
        /// </summary>
        /// <value>The has people counter.</value>
        public bool? HasPeopleCounter { get; set; }

        /// <summary>
        /// Gets or sets the state of the location.
        /// </summary>
        /// <value>The state of the location.</value>
        public LocationState LocationState { get; set; }
    }
}
