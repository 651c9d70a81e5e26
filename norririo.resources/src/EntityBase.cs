using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using System.Xml.Serialization;
using MoreLinq;
using norririo.resources;

namespace norririo.resources
{
	/// <summary>
	/// Implements the base functionallity for all entity classes.
	/// It implements INotifyPropertyChanged and IDataErrorInfo for Validation propurpose, as well as
	/// additional Navigation and Json related properties.
	/// </summary>
	[Serializable]
	public abstract class EntityBase : INotifyPropertyChanged, IDataErrorInfo
	{
		[NonSerialized]
		[NotMapped]
		[JsonIgnore]
		protected GlobalListener globalListener;
		/// <summary>
		/// When false, OnPropertyChanged returns at once, so SetProperty and the JSON store raise
		/// no notices either.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		public bool raiseNotifications;

		private Dictionary<string, object> _genericJsonStore;

		[NotMapped]
		[JsonIgnore]
		private Dictionary<string, object> GenericJsonStore
		{
			get => _genericJsonStore;
			// Replacing the store raises one notice for each key it holds, so properties backed by
			// the store refresh.
			set
			{
				_genericJsonStore = value;
				value?.ForEach(o => Notify(o.Key));
			}
		}

		/// <summary>
		/// Serialising Code for GenericJsonStore
		/// </summary>
		[Obsolete("Serialising Code for GenericJsonStore")]
		public string GenericJsonStoreContent
		{
			get
			{
				// An empty or null store serialises to null, not "{}".
				if (GenericJsonStore?.Any() != true)
				{ return null; }

				return JsonConvert.SerializeObject(GenericJsonStore);
			}
			set
			{
				// Blank text empties the store without per-key notices; only
				// GenericJsonStoreContent is notified below.
				if (string.IsNullOrWhiteSpace(value))
				{
					GenericJsonStore.Clear();
				}
				else
				{
					try
					{
						var store = JsonConvert.DeserializeObject<Dictionary<string, object>>(value);
						if (GenericJsonStore == null)
						{ GenericJsonStore = new Dictionary<string, object>(); }
						// Loaded items are merged into the store. Keys missing from the text keep
						// their current values, and each key that changes raises its own notice.
						foreach (var item in store)
						{ UpsertGenericStoreItem(item.Value, item.Key); }
					}
					catch (Exception excp)
					{
						// JSON that fails to parse is logged and leaves the store unchanged.
						norririo.resources.GlobalListener.Instance.NotifyGlobalLog(this, $"Unable to load JsonStore: {excp.ToString()}", GlobalLogLevel.Core);
					}
				}
				Notify(nameof(GenericJsonStoreContent));
			}
		}

		/// <summary>
		/// Inserts or replaces the value under key. The key defaults to the caller's member name,
		/// so a property setter stores under its own name. Returns true and raises an old/new
		/// notice only when Equals reports a change.
		/// </summary>
		protected bool UpsertGenericStoreItem(object item, [CallerMemberName] string key = null)
		{
			if (GenericJsonStore.ContainsKey(key))
			{
				var oldValue = GenericJsonStore[key];
				if (!Equals(oldValue, item))
				{
					GenericJsonStore[key] = item;
					Notify(key, oldValue, item);
					return true;
				}
			}
			else
			{
				GenericJsonStore.Add(key, item);
				Notify(key, null, item);
				return true;
			}

			return false;
		}
		
		/// <summary>
		/// Retrieve Key Out of JSON Store without Generic
		/// </summary>
		/// <param name="key">Key</param>
		/// <returns>JSON Store Item</returns>
		private object RetrieveGenericStoreItem([CallerMemberName] string key = null)
		{
			if (key == null)
				return null;

			if (GenericJsonStore?.Any() != true)
			{ return null; }

			if (GenericJsonStore.ContainsKey(key))
			{
				return GenericJsonStore[key];
			}

			// Null if not found
			return null;
		}
		
		/// <summary>
		/// Only checks for a non-null IConvertible. It does not prove that Convert.ChangeType will
		/// succeed; "abc" to int still throws.
		/// </summary>
		public static bool CanChangeType(object value, Type conversionType)
		{
			if (conversionType == null)
			{
				return false;
			}

			if (value == null)
			{
				return false;
			}

			if (!(value is IConvertible))
			{
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// Retrieve Key Out of JSON Store using Generic
		/// </summary>
		/// <typeparam name="T">Generic Out</typeparam>
		/// <param name="key">Key</param>
		/// <returns>JSON Store Item</returns>
		protected T RetrieveGenericStoreItem<T>([CallerMemberName] string key = null)
		{
			// Returns default(T) for a missing key, a null value or any failed conversion;
			// failures are logged, not thrown. Values read back through Newtonsoft arrive as long,
			// double, string, bool, JObject or JArray, hence the chain of conversions.
			try
			{
				var result = RetrieveGenericStoreItem(key);

				// If item is Null -> no need for converting
				if (result == null)
				{
					return default(T);
				}

				// If TypeOf Result is T -> no need for converting
				if (result is T)
				{
					return (T)result;
				}

				// If item is JObject -> convert
				if (result is JObject jObject)
				{
					return jObject.ToObject<T>();
				}

				// If item is JArray -> convert
				if (result is JArray jArray)
				{
					return jArray.ToObject<T>();
				}

				// We also have Nullable Generics to keep in mind which always have an IConvertible Value
				var nulType = Nullable.GetUnderlyingType(typeof(T));

				// For Nullable<U> the conversions target U. A boxed U unboxes to T directly.
				if (nulType != null)
				{
					// Simple TimeSpan as string Cast / Convert
					if (nulType == typeof(TimeSpan) && result is string)
					{
						try
						{
							// Parses TimeSpan text, e.g. "00:01:30" becomes 90 seconds.
							var converter = TypeDescriptor.GetConverter(typeof(T));
							var convertedTime = (T)converter.ConvertFrom(result);

							if (convertedTime != null)
								return convertedTime;
						}
						catch (Exception) { }
					}

					// Nullable Converting
					T convertedResult = default(T);

					// Enum From String or Int Cast
					try
					{
						if (nulType.IsEnum)
						{
							var enumStringValue = result as string;

							if (enumStringValue != null)
							{
								// Enum names match exactly and case-sensitively. An unknown name
								// falls through to the number checks and then ChangeType.
								var enumValue = nulType.GetFields()
									.FirstOrDefault(f => f.Name.Equals(enumStringValue));

								if (enumValue != null)
								{
									return (T)enumValue.GetValue(0);
								}
							}

							// JSON integers arrive as long, so the long branch is the usual one.
							if (result is int intEnum)
							{
								return (T)Enum.ToObject(nulType, intEnum);
							}

							if (result is long longEnum)
							{
								return (T)Enum.ToObject(nulType, longEnum);
							}
						}

						// Guid is skipped because Convert.ChangeType cannot build a Guid from a
						// string. It is left to the TypeDescriptor converter below.
						if (nulType != typeof(Guid))
						{
							var convertedValue = Convert.ChangeType(result, nulType);
							if (convertedValue != null)
								return (T)convertedValue;
						}
					}
					catch (Exception) { }

					if (convertedResult != null)
					{
						return convertedResult;
					}

					// Initial Convert HotFix
					// CanHotFix
					try
					{
						// ReSharper disable once SuspiciousTypeConversion.Global
						if (CanChangeType(result, nulType) && nulType != typeof(Guid))
							convertedResult = (T)Convert.ChangeType(result, nulType);
						else
							convertedResult = (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFrom(result);
					}
					catch (Exception) { }

					if (convertedResult != null)
					{
						return convertedResult;
					}

					// Type Descriptor Guid Convert HotFix
					// CanHotFix
					try
					{
						convertedResult = (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFrom(result);
					}
					catch (Exception) { }

					if (convertedResult != null)
					{
						return convertedResult;
					}

					// Convert Fallback
					try
					{
						var convertedValue = Convert.ChangeType(result, nulType);
						if (convertedValue != null)
							return (T)convertedValue;
					}
					catch (Exception) { }

					// Needs Return
					if (convertedResult != null)
					{
						return convertedResult;
					}
				}
				else // NonNullable Section
				{
					// For non-nullable T only enum lookups, the Guid converter and Convert.ChangeType
					// are tried. For example, a stored long 3 read as int gives 3.
					var tType = typeof(T);

					if (tType.IsEnum)
					{
						var enumStringValue = result as string;

						if (enumStringValue != null)
						{
							var enumValue = tType.GetFields()
								.FirstOrDefault(f => f.Name.Equals(enumStringValue));

							if (enumValue != null)
							{
								return (T)enumValue.GetValue(0);
							}

						}
						else if (result is int intEnum)
						{
							return (T)Enum.ToObject(tType, intEnum);
						}
						else if (result is long longEnum)
						{
							return (T)Enum.ToObject(tType, longEnum);
						}

					}

					if (tType == typeof(Guid))
						return (T)TypeDescriptor.GetConverter(tType).ConvertFrom(result);

					var convertedValue = Convert.ChangeType(result, typeof(T));
					if (convertedValue != null)
						return (T)convertedValue;
				}

			}
			catch (Exception excp)
			{
				norririo.resources.GlobalListener.Instance.NotifyGlobalLog(this, $"EB JStore Error: {excp.ToString()}", GlobalLogLevel.Core);
			}


			// Cast Failed Probably
			return default(T);
		}

		protected string RetrieveGenericStoreItemString([CallerMemberName] string key = null)
			=> this.RetrieveGenericStoreItem<string>(key);

		/// <summary>
		/// A missing key reads as false.
		/// </summary>
		protected bool RetrieveGenericStoreItemBool([CallerMemberName] string key = null)
			=> this.RetrieveGenericStoreItem<bool>(key);

		/// <summary>
		/// Multiple NetIds can be assigned.
		/// </summary>
		[NotMapped]
		public ObservableList<string> BradaTroIds { get; set; } = new ObservableList<string>();

		/// <summary>
		/// Every new instance gets a fresh ObjId. Setting the empty store here raises no notices.
		/// </summary>
		protected EntityBase()
		{
			raiseNotifications = true;
			ObjId = Guid.NewGuid();
			this.globalListener = GlobalListener.Instance;
			GenericJsonStore = new Dictionary<string, object>();
		}

		/// <summary>
		/// Global unique object ID
		/// </summary>
		private Guid _objId;

		public Guid ObjId { get => _objId; set { _objId = value; } }

		/// <summary>
		/// For switching IDs between e.g. DB and EB
		/// </summary>
		private string _importId;

		public string ImportId { get => _importId; set { _importId = value; } }

		/// <summary>
		/// Serialising Code for BradaTroIds
		/// </summary>
		[Obsolete("Serialising Code for BradaTroIds")]
		public string BradaTroId
		{
			get
			{
				if (BradaTroIds?.Any() != true)
				{ return null; }

				return JsonConvert.SerializeObject(BradaTroIds);
			}
			// A JSON array replaces the whole list. Any other text is added as a single id if it
			// is not already present; e.g. "c" is appended to ["a","b"].
			set
			{
				if (string.IsNullOrWhiteSpace(value))
				{
					BradaTroIds.Clear();
				}
				else if (value.Contains("["))
				{
					BradaTroIds = JsonConvert.DeserializeObject<ObservableList<string>>(value);
				}
				else
				{
					BradaTroIds.AddIfNotExists(value);
				}
			}
		}




		#region Data interface impl
		/// <summary>
		/// NonSerialized on the backing field keeps subscribers out of binary serialisation.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		[XmlIgnore]
		[Browsable(false)]
		[NotMapped]
		public virtual string Error => "";

		[XmlIgnore]
		[Browsable(false)]
		[NotMapped]
		public virtual string this[string columnName] => "";

		/// <summary>
		/// Gets called after changes have been made on the entity to update its navigation properties.
		/// </summary>
		public virtual void UpdateNavigation()
		{
		}

		/// <summary>
		/// Gets called to find null references in navigation properties. Returs true if any null reference was found.
		/// </summary>
		/// <returns></returns>
		public virtual bool DeleteNavigations()
		{
			return false;
		}
		#endregion

		/// <summary>
		/// Returns false and raises nothing when Equals reports no change.
		/// </summary>
		protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] String propertyName = null)
		{
			if (Equals(storage, value))
			{ return false; }

			T oldValue = storage;
			storage = value;
			Notify(propertyName, oldValue, value);
			return true;
		}
	
		/// <summary>
		/// The same, with the property named by a selector such as () => RecordType.
		/// </summary>
		protected bool SetProperty<T>(ref T storage, T value, Expression<Func<T>> property)
		{
			return SetProperty(ref storage, value, ((MemberExpression)property.Body).Member.Name);
		}

		public void Notify([CallerMemberName] string propertyname = null)
			=> OnPropertyChanged(null, null, propertyname);
		
		protected void Notify(string propertyname, object oldvalue, object newvalue)
			=> OnPropertyChanged(oldvalue, newvalue, propertyname);

		/// <summary>
		/// Only the property name reaches handlers; old and new values are dropped. Each handler
		/// runs on its own, so one that throws is logged and the rest still run.
		/// </summary>
		protected void OnPropertyChanged(object oldValue, object newValue, [CallerMemberName] string propertyName = null)
		{
			if (!this.raiseNotifications)
				return;

			var handler = this.PropertyChanged;
			if (handler != null)
			{
				try
				{
					PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
					foreach (Delegate del in handler.GetInvocationList())
					{
						try
						{
							var propertyChangedHandler = del as PropertyChangedEventHandler;
							if (propertyChangedHandler == null)
								continue;

							if (propertyChangedHandler.Target is DispatcherObject dispObj)
							{
								if (dispObj != null && !dispObj.CheckAccess())
								{
									// A handler owned by another dispatcher thread is queued at
									// DataBind priority and runs after this method returns.
									dispObj.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, propertyChangedHandler, this, args);
								}
								else
									propertyChangedHandler(this, args);
							}
							else if (propertyChangedHandler.Target is ISynchronizeInvoke dispatcher)
							{
								if (dispatcher.InvokeRequired)
									dispatcher.BeginInvoke(propertyChangedHandler, new object[] { this, args });
								else
									propertyChangedHandler(this, args);
							}
							else
								propertyChangedHandler(this, args);

						}
						catch (Exception exSoft)
						{
							GlobalListener.Instance.NotifyGlobalLog(this, $"INPC Handler" + Environment.NewLine + exSoft, GlobalLogLevel.Core);
						}
					}
				}
				catch (Exception)
				{
					GlobalListener.Instance.NotifyGlobalLog(this, "INPC", GlobalLogLevel.Core);
				}
			}
		}
	}
}
