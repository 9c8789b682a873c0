/*
 * Pages through the customers and their sites from the server, 20 at a time. Every page loaded so
 * far is kept in one in-memory PagingListData, which is also written to a JSON file after each
 * page. A first-page request may be served from that data or file when offline or when it was
 * updated less than five minutes ago; later pages continue from the stored cursor.
 * ResetLastCacheTime clears both the time and the list.
 */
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
    internal static class SiteServices
    {
        #region Fields

        /// <summary>
        /// Holds every customer loaded since the last first page, along with the cursor and total;
        /// it stays null until a page loads or the file is read.
        /// </summary>
        private static PagingListData<Customer> _data;

        /// <summary>
        /// MinValue makes the first request fail the age test, so it goes to the server unless
        /// offline.
        /// </summary>
        private static DateTime _customersLastTimeUpdated = DateTime.MinValue;

        private static string _customersFilename = "customerspaged.json";

        private static int _itemsPerFetch = 20;

        #endregion Fields

        #region Static Methods

        /// <summary>
        /// The next page of customers with their sites, or the first page when loadBeginning (all pages
        /// loaded so far when they are cached), and the server's total number of customers.
        /// </summary>
        public static async Task<(IEnumerable<Customer> customers, int count)> GetCustomers(bool loadBeginning)
        {
            try
            {
                // Only a first-page request can use the cache; a next-page request always goes to
                // the server, even when offline.
                if (loadBeginning && GraphQLService.IsOfflineOrUseCache(true, _customersLastTimeUpdated))
                {
                    var cachedData = await GetCachedData();
                    return (cachedData.Items, cachedData.TotalCount);
                }

                // A first-page request starts a fresh list with no cursor; otherwise the new page
                // is appended to the loaded data.
                var data = loadBeginning || _data == null ? new PagingListData<Customer>() : _data;

                var response = await GraphQLService.PostAsync(new GraphQLRequest()
                {
                    Query = @"query customers($first: Int!, $after: String) {
                                customers(first: $first, after: $after) {
                                    edges {
                                        cursor
                                        node {
                                            id
                                            name
                                            sites {
                                                id
                                                name
                                            }
                                        }
                                    }
                                    pageInfo {
                                        hasNextPage
                                        endCursor
                                    }
                                    totalCount
                                }
                            }",
                    Variables = new
                    {
                        first = _itemsPerFetch,
                        after = data.Cursor
                    }
                });
                // Errors are only logged here; any data that came back is still used.
                if (response.Errors != null)
                {
                    LogUtil.Log(response.Errors, nameof(SiteServices));
                }
                var paging = (response.Data as JObject)?.SelectToken("customers")?.ToObject<PagingData<Customer>>();
                // With no edges, for example after a GraphQL error, the stored data is left as it
                // was, and the result is no customers with the last known total.
                if (paging?.Edges == null)
                {
                    return (new List<Customer>(), _data?.TotalCount ?? 0);
                }

                var customers = paging.Edges.Select(x => x.Node).ToList();
                // With 40 loaded and a third page of 20, Items grows to 60 and the cursor moves to
                // that page's end, but only the 20 new customers are returned.
                data.Items.AddRange(customers);
                data.Cursor = paging.PageInfo?.EndCursor;
                data.TotalCount = paging.TotalCount;
                _data = data;
                _customersLastTimeUpdated = DateTime.Now;
                await new JsonFileService().WriteObjectToFile(_customersFilename, _data);

                return (customers, paging.TotalCount);
            }
            catch (Exception e)
            {
                LogUtil.Log(e, nameof(SiteServices));
                return (new List<Customer>(), _data?.TotalCount ?? 0);
            }
        }

        public static void ResetLastCacheTime()
        {
            _customersLastTimeUpdated = DateTime.MinValue;
            // An empty list rather than null, so GetCachedData does not read the file again after
            // a reset.
            _data = new PagingListData<Customer>();
        }

        private static async Task<PagingListData<Customer>> GetCachedData()
        {
            if (_data == null)
            {
                // The file is read only while nothing is in memory, such as on the first cached
                // request after a start while offline.
                _data = await new JsonFileService().ReadObjectFromFile<PagingListData<Customer>>(_customersFilename);
            }
            // A file that reads as null leaves an empty list, so the cached path never returns
            // null.
            return _data ?? (_data = new PagingListData<Customer>());
        }

        #endregion Static Methods
    }
}
