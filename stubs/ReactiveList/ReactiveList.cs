// Stands in for ReactiveUI 8's ReactiveList<T>, removed in ReactiveUI 20: an observable collection.
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace ReactiveUI
{
    public class ReactiveList<T> : ObservableCollection<T>
    {
        public ReactiveList()
        {
        }

        public ReactiveList(IEnumerable<T> items) : base(items ?? Enumerable.Empty<T>())
        {
        }
    }
}
