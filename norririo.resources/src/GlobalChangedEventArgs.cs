using System.ComponentModel;

namespace norririo.resources
{
	/// <summary>
	/// This argument type holds details on a processed Network Related Property Changed Event
	/// </summary>
	/// <typeparam name="T">The type of the Old and New value</typeparam>
	public class GlobalChangedEventArgs<T> : PropertyChangedEventArgs
	{
		/// <summary>
		/// Carries old and new values typed as T. Unlike NetworkRelatedChangedEventArgs, the sender
		/// is stored as given even when it is a collection.
		/// </summary>
		public GlobalChangedEventArgs(string propertyName, object sender, T oldValue, T newValue) : base(propertyName)
		{
			OldValue = oldValue;
			NewValue = newValue;
			Sender = sender;
		}

		/// <summary>
		/// Gets the value of the Property before it got changed
		/// </summary>
		public virtual T OldValue { get; private set; }
		/// <summary>
		/// Gets the value of the Property after the change was made.
		/// </summary>
		public virtual T NewValue { get; private set; }
		/// <summary>
		/// Gets the object we have recieved the changed value from
		/// </summary>
		public virtual object Sender { get; private set; }
	}
}
