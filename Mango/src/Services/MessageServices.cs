/*
 * Reads and writes message threads over GraphQL. Thread lists go through one CachedData instance,
 * while a thread's messages are fetched on every call and are not cached here. The two create
 * mutations post directly, log any GraphQL errors, and on success expire the threads cache.
 * GetThreadMessages and both create methods catch and log exceptions, and return an empty list,
 * null or false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GraphQL.Common.Request;
using Mango.Models;
using Mango.Utils;
using Newtonsoft.Json.Linq;

namespace Mango.Services
{
    internal static class MessageServices
    {
        #region Fields

        /// <summary>
        /// Shared by GetThreads, the two create methods, which expire it, and ResetLastCacheTime.
        /// </summary>
        private static readonly CachedData<List<Thread>> _threads =
            new CachedData<List<Thread>>("threads.json", nameof(MessageServices), () => new List<Thread>());

        #endregion Fields

        #region Static Methods

        public static Task<List<Thread>> GetThreads(bool useCacheIfAvailable)
        {
            // Uses Get, not GetForSelectedSite, since the query has no variables and needs no site
            // id.
            return _threads.Get(useCacheIfAvailable, () =>
                GraphQLService.QueryAsync<List<Thread>>(new GraphQLRequest()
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
                }, "threads", nameof(MessageServices)));
        }

        public static async Task<List<ThreadMessage>> GetThreadMessages(int threadId)
        {
            try
            {
                var threadMessages = await GraphQLService.QueryAsync<List<ThreadMessage>>(new GraphQLRequest()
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
                }, "threadMessages", nameof(MessageServices));
                // A response with nothing under "threadMessages" gives an empty list, so callers
                // never get null.
                return threadMessages ?? new List<ThreadMessage>();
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
                // Uses PostAsync rather than QueryAsync so that errors can decide the result
                // before the data is read. Participants are sent as pairs of id and isUser. A null
                // Participants list throws, and the catch then returns null.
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
                // Any GraphQL error, even with partial data, returns null and leaves the cache
                // untouched.
                if (response.Errors != null)
                {
                    LogUtil.Log(response.Errors, nameof(MessageServices));
                    return null;
                }

                // the new thread shows in the conversations at their next load
                _threads.Expire();
                // The mutation returns a scalar, which is read as the new thread's id; a response
                // without data gives null.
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
                // Only the new message's id is selected, and it serves only to confirm that the
                // message was created.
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

                // The cache is expired before the id is checked, so a response without errors
                // marks the threads for reload even when no id comes back.
                _threads.Expire();
                // True only when an id comes back: {"threadMessageCreate":{"id":7}} gives true,
                // and a null payload gives false.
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
            _threads.Reset();
        }

        #endregion Static Methods
    }
}
