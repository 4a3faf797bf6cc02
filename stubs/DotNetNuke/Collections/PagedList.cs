// Stand-in for DNN's DotNetNuke.Collections paged list: one page of a sequence.
using System.Collections.Generic;
using System.Linq;

namespace DotNetNuke.Collections
{
    public interface IPagedList<T> : IList<T>
    {
    }

    public class PagedList<T> : List<T>, IPagedList<T>
    {
        public PagedList(IEnumerable<T> source, int pageIndex, int pageSize)
            : base(source.Skip(pageIndex * pageSize).Take(pageSize))
        {
        }
    }
}
