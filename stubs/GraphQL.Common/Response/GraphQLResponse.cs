// Stand-in for the GraphQL client's response body (GraphQL.Common.Response.GraphQLResponse): {"data","errors"}.
using Newtonsoft.Json;

namespace GraphQL.Common.Response
{
    public class GraphQLResponse
    {
        /// <summary>
        /// Read by Newtonsoft.Json as a JObject (callers use `Data as JObject`), null when the reply has no data.
        /// </summary>
        [JsonProperty("data")]
        public dynamic Data { get; set; }

        /// <summary>
        /// Null when the reply has no "errors" member.
        /// </summary>
        [JsonProperty("errors")]
        public GraphQLError[] Errors { get; set; }
    }
}
