using System.Collections.Generic;
using System.ComponentModel;

namespace norririo.resources
{
	/// <summary>
	/// This argument type holds details on a processed Network Related Property Changed Event
	/// </summary>
	/// <typeparam name="T">The type of the Old and New value</typeparam>
	public class NetworkRelatedChangedEventArgs<T> : PropertyChangedEventArgs
	{
		/// <summary>
		/// This overload leaves HandleType at the enum's zero value.
		/// </summary>
		public NetworkRelatedChangedEventArgs(string propertyName, object sender, T oldValue, T newValue) : base(propertyName)
		{
			OldValue = oldValue;
			NewValue = newValue;

			// A sender that is a collection of entities goes to SenderCollection and Sender stays
			// null; any other sender sets only Sender. Handlers must check both.
			if (sender is IEnumerable<EntityBase>)
			{
				SenderCollection = sender as IEnumerable<EntityBase>;
				return;
			}

			Sender = sender;
		}

		public NetworkRelatedChangedEventArgs(string propertyName, object sender, T oldValue, T newValue, NetworkChangeHandleType handleType) : base(propertyName)
		{
			OldValue = oldValue;
			NewValue = newValue;

			if (sender is IEnumerable<EntityBase>)
			{
				SenderCollection = sender as IEnumerable<EntityBase>;
			}
			else
			{ Sender = sender; }

			HandleType = handleType;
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
		/// <summary>
		/// Gets the Collection with the objects we have recieved the changed value from
		/// </summary>
		public virtual IEnumerable<EntityBase> SenderCollection { get; private set; }

		public virtual NetworkChangeHandleType HandleType { get; private set; }
	}
}
