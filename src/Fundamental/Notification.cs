namespace Veltelio.Postprocessor.Dom.Fundamental
{
    using System;

    /// <summary>
    /// Change of a DOM element: who, what and the new value
    /// </summary>
    public class domNotification : EventArgs
    {
        public domNotification(object a_sender, eAction a_action, object a_value)
        {
            this.Sender = a_sender;
            this.Action = a_action;
            this.Value = a_value;
        }

        public object Sender { get; }

        public eAction Action { get; }

        public object Value { get; }
    }

    /// <summary>
    /// Receives notifications; DOM elements and lists hand them on to their parent.
    /// </summary>
    public interface INotifier
    {
        void Notify(domNotification a_notification);
    }

    /// <summary>
    /// Root of a DOM: raises an event for each notification that reaches it
    /// </summary>
    public class domNotificationManager : INotifier
    {
        public event EventHandler<domNotification> Notified;

        public void Notify(domNotification a_notification)
        {
            this.Notified?.Invoke(this, a_notification);
        }
    }
}
