/*
 * Matches the JSON body of a page response: the entities list plus paging metadata, which PagedApi
 * copies into its own Metadata.
 */
using System.Collections.Generic;

namespace norririo.Helpers.PagedApi
{
    public class PagedList<T>
    {
        public List<T> entities { get; set; }
        public PagedListMetaData paginationMetadata { get; set; }
    }
}
namespace norririo.Helpers.PagedApi
{
    public class PagedListMetaData
    {
        public int TotalCount { get; set; }
        public int PageSize { get; set; }
        public int CurrentPage { get; set; }
        public int TotalPages { get; set; }
    }
}
