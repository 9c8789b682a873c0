// Stand-in for one entry of a GraphQL reply's "errors" array (GraphQL.Common.Response.GraphQLError).
using Newtonsoft.Json;

namespace GraphQL.Common.Response
{
    public class GraphQLError
    {
        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
