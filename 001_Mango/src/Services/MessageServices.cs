using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GraphQL.Common.Request;
using Mango.Models;
using Mango.Utils;
using Newtonsoft.Json.Linq;
using Skyline.Forms.Services;

namespace Mango.Services
{
    internal static class MessageServices
    {
        #region Fields

        private static List<Thread> _threads;

        private static DateTime _threadsLastTimeUpdated = DateTime.MinValue;

        private static string _threadsFilename = "threads.json";

        #endregion Fields

        #region Static Methods

        public static async Task<List<Thread>> GetThreads(bool useCacheIfAvailable)
        {
            try
            {
                if (GraphQLService.IsOfflineOrUseCache(useCacheIfAvailable, _threadsLastTimeUpdated))
                {
                    return await GetCachedData();
                }

                var response = await GraphQLService.PostAsync(new GraphQLRequest()
                {
                    Query = @"query threads {
                                threads {
                                    id
                                    lastMessage
                                    lastMessageDate
                                    participants {
                                        id
                                        name
                                        __typename
                                    }
                                }
                            }"
                });
                if (response.Errors != null)
                {
                    LogUtil.Log(response.Errors, nameof(MessageServices));
                }
                var threads = (response.Data as JObject)?.SelectToken("threads")?.ToObject<List<Thread>>();
                if (threads != null)
                {
                    _threads = threads;
                    _threadsLastTimeUpdated = DateTime.Now;
                    await new JsonFileService().WriteObjectToFile(_threadsFilename, _threads);
                }

                return await GetCachedData();
            }
            catch (Exception e)
            {
                LogUtil.Log(e, nameof(MessageServices));
                return _threads ?? new List<Thread>();
            }
        }

        public static async Task<List<ThreadMessage>> GetThreadMessages(int threadId)
        {
            try
            {
                var response = await GraphQLService.PostAsync(new GraphQLRequest()
                {
                    Query = @"query threadMessages($threadId: Int!) {
                                threadMessages(threadId: $threadId) {
                                    id
                                    threadId
                                    body
                                    userId
                                    teamId
                                    createdAt
                                    __typename
                                }
                            }",
                    Variables = new
                    {
                        threadId
                    }
                });
                if (response.Errors != null)
                {
                    LogUtil.Log(response.Errors, nameof(MessageServices));
                }
                return (response.Data as JObject)?.SelectToken("threadMessages")?.ToObject<List<ThreadMessage>>() ?? new List<ThreadMessage>();
            }
            catch (Exception e)
            {
                LogUtil.Log(e, nameof(MessageServices));
                return new List<ThreadMessage>();
            }
        }

        public static async Task<int?> CreateThread(ThreadInput threadInput)
        {
            try
            {
                var response = await GraphQLService.PostAsync(new GraphQLRequest()
                {
                    Query = @"mutation threadCreate($threadInput: ThreadInput!) {
                                threadCreate(threadInput: $threadInput)
                            }",
                    Variables = new
                    {
                        threadInput = new
                        {
                            message = threadInput.Message,
                            createdBy = threadInput.CreatedBy,
                            isCreatedByUser = threadInput.IsCreatedByUser,
                            participants = threadInput.Participants.Select(x => new { id = x.Id, isUser = x.IsUser })
                        }
                    },
                    OperationName = "threadCreate"
                });
                if (response.Errors != null)
                {
                    LogUtil.Log(response.Errors, nameof(MessageServices));
                    return null;
                }

                // the new thread shows in the conversations at their next load
                _threadsLastTimeUpdated = DateTime.MinValue;
                return (response.Data as JObject)?.SelectToken("threadCreate")?.ToObject<int?>();
            }
            catch (Exception e)
            {
                LogUtil.Log(e, nameof(MessageServices));
                return null;
            }
        }

        public static async Task<bool> CreateThreadMessage(ThreadMessageInput threadMessageInput)
        {
            try
            {
                var response = await GraphQLService.PostAsync(new GraphQLRequest()
                {
                    Query = @"mutation threadMessageCreate($threadMessageInput: ThreadMessageInput!) {
                                threadMessageCreate(threadMessageInput: $threadMessageInput) {
                                    id
                                }
                            }",
                    Variables = new
                    {
                        threadMessageInput = new
                        {
                            threadId = threadMessageInput.ThreadId,
                            body = threadMessageInput.Body,
                            teamId = threadMessageInput.TeamId
                        }
                    },
                    OperationName = "threadMessageCreate"
                });
                if (response.Errors != null)
                {
                    LogUtil.Log(response.Errors, nameof(MessageServices));
                    return false;
                }

                _threadsLastTimeUpdated = DateTime.MinValue;
                return (response.Data as JObject)?.SelectToken("threadMessageCreate.id")?.ToObject<int?>() != null;
            }
            catch (Exception e)
            {
                LogUtil.Log(e, nameof(MessageServices));
                return false;
            }
        }

        public static void ResetLastCacheTime()
        {
            _threadsLastTimeUpdated = DateTime.MinValue;
            _threads = new List<Thread>();
        }

        private static async Task<List<Thread>> GetCachedData()
        {
            if (_threads == null)
            {
                _threads = await new JsonFileService().ReadObjectFromFile<List<Thread>>(_threadsFilename);
            }
            return _threads ?? new List<Thread>();
        }

        #endregion Static Methods
    }
}
