/*
 * Collection base for DOM element lists. Inserting or replacing an item makes the list that item's
 * parent, so notifications climb from an element through the list to the list's own Parent.
 * domCloner builds a copy by cloning each element into a new list of the same type.
 */
namespace Veltelio.Postprocessor.Dom.Fundamental
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// List of DOM elements; an element added or set learns the list as its parent.
    /// </summary>
    public abstract class domArrayElementList<TElement, TVisitor> : Collection<TElement>, IAcceptor<TVisitor>, ICloneable, INotifier
    {
        public object Parent { get; set; }

        public abstract eContext Context { get; }

        public abstract void Accept(TVisitor a_visitor);

        public abstract object Clone();

        public void AddRange(IEnumerable<TElement> a_elements)
        {
            foreach (TElement element in a_elements)
            {
                this.Add(element);
            }
        }

        public TElement Find(Predicate<TElement> a_match)
        {
            foreach (TElement element in this)
            {
                if (a_match(element))
                {
                    return element;
                }
            }

            // With no match this returns default, which is null for reference elements, so a miss
            // cannot be told apart from a matching default value.
            return default(TElement);
        }

        /// <summary>
        /// The notification is dropped when Parent is null or does not implement INotifier.
        /// </summary>
        public void Notify(domNotification a_notification)
        {
            (this.Parent as INotifier)?.Notify(a_notification);
        }

        /// <summary>
        /// Every Add and Insert of Collection&lt;T&gt; passes through here, so AddRange also sets
        /// parents; items that are not IParentSetter are stored unchanged.
        /// </summary>
        protected override void InsertItem(int a_index, TElement a_item)
        {
            (a_item as IParentSetter)?.SetParent(this);
            base.InsertItem(a_index, a_item);
        }

        /// <summary>
        /// Only the incoming item gets this list as parent; the replaced item keeps its existing
        /// Parent value.
        /// </summary>
        protected override void SetItem(int a_index, TElement a_item)
        {
            (a_item as IParentSetter)?.SetParent(this);
            base.SetItem(a_index, a_item);
        }
    }

    public static class domCloner
    {
        /// <summary>
        /// A new list of the same type holding each element's clone.
        /// </summary>
        public static TList CloneArrayList<TList, TElement>(TList a_list)
            where TList : Collection<TElement>, new()
            where TElement : ICloneable
        {
            var list = new TList();
            foreach (TElement element in a_list)
            {
                // Adding runs InsertItem, so when TList derives from domArrayElementList each
                // clone gets the new list as parent, replacing the reference copied from the old
                // one.
                list.Add((TElement)element.Clone());
            }

            return list;
        }
    }
}
