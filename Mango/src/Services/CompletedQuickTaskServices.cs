/*
 * Loads the completed quick tasks of the user's selected location one page at a time over GraphQL,
 * adding each page to one shared in-memory list and saving the whole list to a JSON file. The
 * static _data holds the items, the paging cursor and the server's total count, so each online
 * call of GetQuickTasksPaged continues where the last one stopped. When GraphQLService reports
 * offline or cache use, GetCachedData serves the list from memory, or from the file if memory is
 * empty. ResetLastCacheTime and ClearData drop the list so paging starts over.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using Mango.Helpers;
using Mango.Models;
using Mango.Utils;
using Skyline.Forms.Services;

namespace Mango.Services
{
     internal static class CompletedQuickTaskServices
     {
          #region Fields
          
          /// <summary>
          /// Shared by every method here; Items grows by one page per successful fetch, and the
          /// whole object is replaced by ClearData or by a file read.
          /// </summary>
          private static PagingListData<QuickTask> _data = new PagingListData<QuickTask>();

          /// <summary>
          /// MinValue marks no fetch since startup or the last reset; it is passed to
          /// IsOfflineOrUseCache to choose between cache and network.
          /// </summary>
          private static DateTime     _quickTasksLastTimeUpdated = DateTime.MinValue;

          private static string       _quickTasksFilename = "completedquicktaskspaged.json";

          /// <summary>
          /// Page size, sent as the query's first variable.
          /// </summary>
          private static int           _itemsPerFetch = 50;

          #endregion Fields

          #region Static Methods

           public static async Task<List<QuickTask>> GetQuickTasksPaged(bool useCacheIfAvailable)
           {
               try
               {
                    if (GraphQLService.IsOfflineOrUseCache(useCacheIfAvailable, _quickTasksLastTimeUpdated))
                         return (await GetCachedData()).Items;
                    
                    Location location = AppCtx.Instance.User?.SelectedLocation;

                    // With no selected location or an Id of 0, no request is made and whatever is
                    // already loaded is returned.
                    if (null == location || location?.Id == 0)
                         return _data.Items;

                    // Asks for finished tasks only, newest first by createdAt and then id,
                    // starting after the stored cursor.
                    GraphQL.Common.Response.GraphQLResponse response = await GraphQLService.PostAsync(new GraphQL.Common.Request.GraphQLRequest
                    {
                         #region Query

                         Query = @"query parameters($siteId: Int!, $first: Int!, $after: String) {
                                quickTasks(siteId: $siteId, first: $first, after: $after, isAsc: false, onlyFinished: true, orderBy: [""createdAt"", ""id""]) {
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

                         #endregion Query

                         Variables = new
                         {
                              siteId = location.Id,
                              first = _itemsPerFetch,
                              after = _data.Cursor
                         }

                    });

                    // Errors are only logged; Data is still processed below, so a response
                    // carrying both errors and data still adds items.
                    if (response.Errors != null)
                         LogUtil.Log(response.Errors, nameof(CompletedQuickTaskServices));

                    if (response.Data != null)
                    {
                         PagingData<QuickTask> thePagingData = (response.Data as JObject).SelectToken("quickTasks").ToObject<PagingData<QuickTask>>();

                         if (thePagingData != null && thePagingData.Edges != null)
                         {
                              foreach (Edge<QuickTask> edge in thePagingData.Edges)
                              {
                                   QuickTask task = edge.Node;

                                   // Category is matched to a TaskCategoryType name ignoring case;
                                   // a null or unmatched string falls back to Other.
                                   if (Enum.TryParse(task.Category, true, out TaskCategoryType taskCategoryType))
                                        task.TaskCategoryType = taskCategoryType;
                                   else
                                        task.TaskCategoryType = TaskCategoryType.Other;

                                   if (null != task.Location)
                                        task.Breadcrumb = LocationToBreadcrumbHelper.GetBreadcrumbByLocation(task.Location.Id);

                                   // Items are appended, not replaced, so calling again adds the
                                   // next page to those already held.
                                   _data.Items.Add(task);
                              }

                              // Storing the end cursor makes the next call fetch the following
                              // page; the cursor, count and timestamp change only when the
                              // response has edges.
                              _data.Cursor = thePagingData.PageInfo.EndCursor;
                              _data.TotalCount = thePagingData.TotalCount;
                              _quickTasksLastTimeUpdated = DateTime.Now;

                              // The whole accumulated list is written, so the file matches memory
                              // after each page.
                              await new JsonFileService().WriteObjectToFile(_quickTasksFilename, _data);
                         }

                    }

                    return _data.Items;
               }
               catch (Exception ex)
               {
                    // Any failure, including a failed request or parse, is logged, and the items
                    // loaded so far are returned.
                    LogUtil.Log(ex, nameof(CompletedQuickTaskServices));

                    return _data.Items;
               }
          }
          
          public static void ResetLastCacheTime()
          {
               // Without the MinValue timestamp the next call could be served from cache;
               // ClearData also drops the pages, so fetching restarts.
               _quickTasksLastTimeUpdated = DateTime.MinValue;
               ClearData();
          }

          private static async Task<PagingListData<QuickTask>> GetCachedData()
          {
               // The file is read only when memory holds no items; a null result from the read
               // keeps the current empty list.
               if (0 == _data.Items.Count)
               {
                    PagingListData<QuickTask> pagingData = await new JsonFileService().ReadObjectFromFile<PagingListData<QuickTask>>(_quickTasksFilename);

                    if (pagingData != null)
                         _data = pagingData;
               }

               return _data;
          }

          /// <summary>
          /// This is the server's total from the last fetched page, not the number of items loaded
          /// so far.
          /// </summary>
          public static int GetItemTotalCount()
          {
               return _data.TotalCount;
          }

          public static void ClearData()
          {
               _data = new PagingListData<QuickTask>();
          }

          #endregion 
     }
}
