// Stand-in for GroupLab.Networking's Subscription: tells its Notified handlers of the changes of its Dictionary's
// entries whose paths match Pattern ("/*" = every path). It takes part once EndInit() has run.
using System;

namespace GroupLab.Networking
{
	public enum SubscriptionNotification
	{
		Unspecified,
		Add,
		Remove,
		Clear,
		Save,
		Change
	}

	public delegate void SubscriptionEventHandler(object sender, SubscriptionEventArgs e);

	public class SubscriptionEventArgs : EventArgs
	{
		#region fields
		public readonly SubscriptionNotification Reason;
		public readonly string Path;
		public readonly object Value;
		#endregion

		#region public SubscriptionEventArgs(SubscriptionNotification reason, string path, object value)
		public SubscriptionEventArgs(SubscriptionNotification reason, string path, object value)
		{
			Reason = reason;
			Path = path;
			Value = value;
		}
		#endregion
	}

	public class Subscription
	{
		#region fields
		public event SubscriptionEventHandler Notified;
		public SharedDictionary Dictionary;
		public string Pattern;
		#endregion

		#region public void BeginInit()
		public void BeginInit()
		{
		}
		#endregion

		#region public void EndInit()
		public void EndInit()
		{
			lock (Dictionary.subscriptions)
				if (!Dictionary.subscriptions.Contains(this)) Dictionary.subscriptions.Add(this);
		}
		#endregion

		#region internal void notify(SubscriptionEventArgs e)
		internal void notify(SubscriptionEventArgs e)
		{
			if (Notified != null) Notified(this, e);
		}
		#endregion
	}
}
