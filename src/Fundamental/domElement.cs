namespace Veltelio.Postprocessor.Dom.Fundamental
{
    using System;

    public interface IAcceptor<TVisitor>
    {
        void Accept(TVisitor a_visitor);
    }

    /// <summary>
    /// Lets a list set itself as the parent of an element it holds
    /// </summary>
    internal interface IParentSetter
    {
        void SetParent(object a_parent);
    }

    /// <summary>
    /// Base of the DOM elements
    /// </summary>
    public abstract class domElement<TParent, TVisitor> : IAcceptor<TVisitor>, ICloneable, INotifier, IParentSetter
    {
        public TParent Parent { get; set; }

        public abstract eContext Context { get; }

        public abstract void Accept(TVisitor a_visitor);

        public abstract object Clone();

        /// <summary>
        /// Member-wise copy.
        /// </summary>
        protected T Clone<T>() where T : class
        {
            return this.MemberwiseClone() as T;
        }

        public domNotification CreateNotification(eAction a_action, object a_value)
        {
            return new domNotification(this, a_action, a_value);
        }

        /// <summary>
        /// Hands the notification on to the parent.
        /// </summary>
        public void Notify(domNotification a_notification)
        {
            (this.Parent as INotifier)?.Notify(a_notification);
        }

        public void Notify(eAction a_action, object a_value)
        {
            this.Notify(this.CreateNotification(a_action, a_value));
        }

        void IParentSetter.SetParent(object a_parent)
        {
            this.Parent = (TParent)a_parent;
        }
    }

    /// <summary>
    /// DOM element held by a list
    /// </summary>
    public abstract class domArrayElement<TList, TVisitor> : domElement<TList, TVisitor> where TList : class, System.Collections.IList
    {
        /// <summary>
        /// Index in the list that holds the element, -1 without one.
        /// </summary>
        public int Position => this.Parent == null ? -1 : this.Parent.IndexOf(this);
    }
}
