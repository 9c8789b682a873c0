/*
 * Keeps a static, in-memory list of quick tasks for the user's selected site, built page by page
 * from a GraphQL API with cursor paging and mirrored to a JSON file for offline or cached reads.
 * Each network fetch appends the next page of up to 50 tasks after the stored cursor, gives every
 * task a category enum and a breadcrumb, then saves the whole accumulated list to disk. Create,
 * edit and delete send mutations and, on success, update that same list and total count in place
 * rather than refetching. ResetLastCacheTime clears both the timestamp and the list, so the next
 * paged fetch starts again from the first page. Failures are logged, and the methods return the
 * current list or false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using GraphQL.Common.Request;
using Mango.Helpers;
using Mango.Models;
using Mango.Utils;
using Newtonsoft.Json.Linq;
using Skyline.Forms.Services;

namespace Mango.Services
{
    internal static class ActiveQuickTaskServices
    {
        /// <summary>
        /// Shared by every method: it holds the accumulated items, the cursor after the last
        /// fetched page, and the total count the server reported.
        /// </summary>
        private static PagingListData<QuickTask> _data = new PagingListData<QuickTask>();
        /// <summary>
        /// MinValue means nothing has been fetched yet; this value is passed to IsOfflineOrUseCache
        /// to choose between the cache and the network.
        /// </summary>
        private static DateTime _quickTasksLastTimeUpdated = DateTime.MinValue;
        private static string _quickTasksFilename = "activequicktaskspaged.json";
        /// <summary>
        /// Page size, sent as the `first` variable.
        /// </summary>
        private static int _itemsPerFetch = 50;

        /// <summary>
        /// Returns the whole accumulated list, not just the new page, so repeated calls grow it by
        /// one page each; call ResetLastCacheTime or ClearData first to start over.
        /// </summary>
        public static async Task<List<QuickTask>> GetQuickTasksPaged(bool useCacheIfAvailable)
        {
            try
            {
                if (GraphQLService.IsOfflineOrUseCache(useCacheIfAvailable, _quickTasksLastTimeUpdated))
                {
                    // GetCachedData reads the file only when memory is empty, so items already
                    // loaded take precedence over the disk copy.
                    return (await GetCachedData()).Items;
                }

                var location = AppCtx.Instance.User?.SelectedLocation;
                // With no site selected, no request is sent and whatever is already loaded is
                // returned.
                if (location == null || location.Id == 0)
                {
                    return _data.Items;
                }

                // Results are ordered newest first by createdAt then id, and `after` carries the
                // cursor saved from the previous page so the server continues where the last call
                // stopped.
                var request = new GraphQLRequest()
                {
                    Query = @"query parameters($siteId: Int!, $first: Int!, $after: String) {
                                quickTasks(siteId: $siteId, first: $first, after: $after, isAsc: false, orderBy: [""createdAt"", ""id""]) {
                                    edges {
                                        cursor
                                        node {
                                            id
                                            cleaningRoundId
                                            name
                                            description
                                            completedAt
                                            createdAt
                                            due
                                            category
                                            location {
                                                id
                                                name
                                            }
                                            files {
                                                id
                                                name
                                                quickTaskId
                                            }
                                            __typename
                                        }
                                        __typename
                                    }
                                    pageInfo {
                                        hasNextPage
                                        hasPreviousPage
                                        startCursor
                                        endCursor
                                        __typename
                                    }
                                    totalCount
                                    __typename
                                }
                        }",
                    Variables = new
                    {
                        siteId = location.Id,
                        first = _itemsPerFetch,
                        after = _data.Cursor
                    }
                };

                var response = await GraphQLService.PostAsync(request);
                // Errors are only logged; any data returned alongside them is still processed
                // below.
                if (response.Errors != null)
                {
                    LogUtil.Log(response.Errors, nameof(ActiveQuickTaskServices));
                }
                if (response.Data != null)
                {
                    // get paging data
                    var paging = (response.Data as JObject)
                        .SelectToken("quickTasks")
                        .ToObject<PagingData<QuickTask>>();
                    if (paging?.Edges != null)
                    {
                        foreach (var q in paging.Edges)
                        {
                            #region Get QuickTask Category

                            var quickTask = q.Node;

                            // The parse ignores case, so "cleaning" and "Cleaning" both match; a
                            // null category or one that names no enum member becomes Other.
                            if (Enum.TryParse<TaskCategoryType>(quickTask.Category, true, out TaskCategoryType type))
                            {
                                quickTask.TaskCategoryType = type;
                            }
                            else
                            {
                                quickTask.TaskCategoryType = TaskCategoryType.Other;
                            }

                            #endregion Get QuickTask Category

                            #region Check QuickTask Location if null

                            // A breadcrumb is built only when the task has a location; otherwise
                            // it stays unset.
                            if (quickTask.Location != null)
                            {
                                quickTask.Breadcrumb =
                                    LocationToBreadcrumbHelper.GetBreadcrumbByLocation(quickTask.Location.Id);
                            }

                            #endregion Check QuickTask Location if null

                            // New tasks are appended after the pages already loaded.
                            _data.Items.Add(quickTask);
                        }
                        // Moving the cursor to the end of this page makes the next call ask for
                        // the following page; the timestamp and file save below run only when
                        // edges were received.
                        _data.Cursor = paging.PageInfo.EndCursor;
                        _data.TotalCount = paging.TotalCount;
                        _quickTasksLastTimeUpdated = DateTime.Now;
                        // The full accumulated list, cursor and count are written, so a later
                        // cached read restores every page loaded so far.
                        await new JsonFileService().WriteObjectToFile(_quickTasksFilename, _data);
                    }
                }

                return _data.Items;
            }
            catch (Exception e)
            {
                LogUtil.Log(e, nameof(ActiveQuickTaskServices));
                // On any exception the caller gets the items already held, which looks the same as
                // a successful call.
                return _data.Items;
            }
        }

        public static void ResetLastCacheTime()
        {
            // Setting the timestamp back to MinValue and emptying the list makes the next paged
            // call fetch from the first page; the JSON file is left untouched.
            _quickTasksLastTimeUpdated = DateTime.MinValue;
            ClearData();
        }

        private static async Task<PagingListData<QuickTask>> GetCachedData()
        {
            // The file is read only when memory is empty; if it yields null, the empty in-memory
            // list is kept.
            if (_data.Items.Count == 0)
            {
                var cachedData = await new JsonFileService().ReadObjectFromFile<PagingListData<QuickTask>>(_quickTasksFilename);
                if (cachedData != null)
                {
                    _data = cachedData;
                }
            }
            return _data;
        }

        public static int GetItemTotalCount()
        {
            return _data.TotalCount;
        }

        public static void ClearData()
        {
            // Replacing the object resets the cursor and the total count along with the items.
            _data = new PagingListData<QuickTask>();
        }

        /// <summary>
        /// Returns true only on an HTTP success status; a missing selected site or any exception
        /// returns false.
        /// </summary>
        public static async Task<bool> CreateQuickTask(QuickTask quickTask)
        {
            try
            {
                var location = AppCtx.Instance.User?.SelectedLocation;
                if (location == null || location?.Id == 0)
                {
                    return false;
                }
                
                // `files` holds one null entry when a file path is set and is empty otherwise; the
                // file itself is passed as a separate argument to PostQuickTaskAsync.
                var request = new GraphQLRequest()
                {
                    Query = @"mutation quickTaskCreate($siteId: Int!, $quickTaskInput: QuickTaskInput) {
                                quickTaskCreate(siteId: $siteId, quickTaskInput: $quickTaskInput) {
                                    id
                                    files {
                                        name
                                    }
                                }
                            }",
                    Variables = new
                    {
                        siteId = location.Id,
                        quickTaskInput = new
                        {
                            name = quickTask.Name,
                            description = quickTask.Description,
                            category = quickTask.Category,
                            locationId = quickTask.Location.Id,
                            due = quickTask.Due,
                            files = String.IsNullOrWhiteSpace(quickTask.FilePath) ? new List<object>() : new List<object>() { null },
                            filesToRemove = new List<string>() { }
                        }
                    },
                    OperationName = "quickTaskCreate"
                };

                var response = await GraphQLService.PostQuickTaskAsync(request ,quickTask.FilePath);
                if (response != null && response.IsSuccessStatusCode)
                {
                    dynamic json = JObject.Parse(await response.Content.ReadAsStringAsync());

                    // The id is read as nullable and copied onto the task only when the response
                    // contains one.
                    int? id = json.data.quickTaskCreate.id;
                    if (id != null)
                    {
                        quickTask.Id = (int)id;
                    }

                    quickTask.Files = json.data.quickTaskCreate.files.ToObject<List<File>>();

                    // Index 0 matches the newest-first order of the paged list, and the count is
                    // raised locally so it stays in step without a refetch.
                    _data.Items.Insert(0, quickTask);
                    _data.TotalCount++;

                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                LogUtil.Log(e, nameof(ActiveQuickTaskServices));
                return false;
            }
        }

        /// <summary>
        /// Unlike create, this sends no site id and does no selected-location check; the task is
        /// addressed by its own Id.
        /// </summary>
        public static async Task<bool> EditQuickTask(QuickTask quickTask)
        {
            try
            {
                // A file is listed for removal only when IsFilePathChanged is true and Files has
                // at least one entry, and then only the first file's name is sent; for example,
                // Files [a.jpg] with a newly picked photo sends files [null] and filesToRemove
                // ["a.jpg"].
                var request = new GraphQLRequest()
                {
                    Query = @"mutation quickTaskEdit($id: Int!, $quickTaskInput: QuickTaskInput) {
                                quickTaskEdit(id: $id, quickTaskInput: $quickTaskInput) {
                                    id
                                    files {
                                        name
                                    }
                                }
                            }",
                    Variables = new
                    {
                        id = quickTask.Id,
                        quickTaskInput = new
                        {
                            name = quickTask.Name,
                            description = quickTask.Description,
                            category = quickTask.Category,
                            locationId = quickTask.Location.Id,
                            due = quickTask.Due,
                            files = String.IsNullOrWhiteSpace(quickTask.FilePath) ? new List<object>() : new List<object>() { null },
                            filesToRemove = quickTask.IsFilePathChanged && quickTask.Files != null ? quickTask.Files.Count < 1 ? new List<string>() : new List<string>() { quickTask.Files[0].Name } : new List<string>()
                        }
                    },
                    OperationName = "quickTaskEdit"
                };

                var response = await GraphQLService.PostQuickTaskAsync(request, quickTask.FilePath);
                if (response.IsSuccessStatusCode)
                {
                    dynamic json = JObject.Parse(await response.Content.ReadAsStringAsync());

                    // The server's file list replaces the local one, so later edits compute
                    // filesToRemove from what the server holds.
                    quickTask.Files = json.data.quickTaskEdit.files.ToObject<List<File>>();

                    // The first cached item with the same Id is replaced by the edited object; if
                    // that task is not loaded, the list stays unchanged.
                    for (int i = 0; i < _data.Items.Count; i++)
                    {
                        if (_data.Items[i].Id == quickTask.Id)
                        {
                            _data.Items[i] = quickTask;
                            break;
                        }
                    }

                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                LogUtil.Log(e, nameof(ActiveQuickTaskServices));
                return false;
            }
        }

        /// <summary>
        /// Success needs both a response with no GraphQL errors and a true result from the
        /// mutation.
        /// </summary>
        public static async Task<bool> DeleteQuickTask(int quickTaskId)
        {
            try
            {
                var graphQLResponse = await GraphQLService
                    .PostAsync(new GraphQLRequest()
                    {
                        Query = @"mutation quickTaskDelete($id: Int!) {
                                quickTaskDelete(id: $id)
                    }",
                        Variables = new
                        {
                            id = quickTaskId
                        }
                    });

                if (graphQLResponse.Errors == null)
                {
                    var success = (graphQLResponse.Data as JObject)
                                        .SelectToken("quickTaskDelete")
                                        .ToObject<bool>();
                    if (success)
                    {
                        // The task is removed and the count lowered only if it is in memory;
                        // deleting an unloaded task still returns true without changing the count.
                        var quickTask = _data.Items.Where(x => x.Id == quickTaskId)?.FirstOrDefault();
                        if (quickTask != null)
                        {
                            _data.Items.Remove(quickTask);
                            _data.TotalCount--;
                        }
                    }
                    return success;
                }
                // A response with GraphQL errors returns false without logging them.
                return false;
            }
            catch (Exception e)
            {
                LogUtil.Log(e, nameof(ActiveQuickTaskServices));
                return false;
            }
        }
    }
}
