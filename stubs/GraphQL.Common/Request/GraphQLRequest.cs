// Stand-in for the GraphQL client's request body (GraphQL.Common.Request.GraphQLRequest): {"query","variables","operationName"}.
using Newtonsoft.Json;

namespace GraphQL.Common.Request
{
    public class GraphQLRequest
    {
        [JsonProperty("query")]
        public string Query { get; set; }

        /// <summary>
        /// Usually an anonymous object; Newtonsoft.Json writes it as the variables object.
        /// </summary>
        [JsonProperty("variables")]
        public object Variables { get; set; }

        [JsonProperty("operationName")]
        public string OperationName { get; set; }
    }
}
