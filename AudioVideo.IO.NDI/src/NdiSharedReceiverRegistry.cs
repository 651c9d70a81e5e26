using System;
using System.Collections.Generic;

namespace AudioVideo.IO.NDI;

/// <summary>
/// Shares one <see cref="NdiReceiver"/> and one decoded-frame distributor per NDI source name.
/// </summary>
/// <remarks>
/// The registry retains the distributor only while at least one lease is alive. When the last
/// lease is disposed, the registry disposes the distributor and stops its receiver thread.
/// </remarks>
public static class NdiSharedReceiverRegistry
{
	private static readonly object _syncRoot = new();
	/// <summary>
	/// Keys compare case-insensitively, so "Cam 1" and "cam 1" share one receiver and hub.
	/// </summary>
	private static readonly Dictionary<string, SharedReceiverEntry> _entries = new(StringComparer.OrdinalIgnoreCase);

	/// <summary>
	/// Acquires a shared receiver for an exact NDI source name.
	/// </summary>
	public static NdiSharedReceiverLease Acquire(string sourceName, string? receiverName = null)
	{
		if (string.IsNullOrWhiteSpace(sourceName))
		{
			throw new ArgumentException("Source name can not be null or empty.", nameof(sourceName));
		}

		// Trimming before lookup makes names that differ only by surrounding whitespace map to the
		// same entry.
		string normalizedSourceName = sourceName.Trim();

		lock (_syncRoot)
		{
			if (!_entries.TryGetValue(normalizedSourceName, out SharedReceiverEntry? entry))
			{
				NdiReceiver receiver = new(new NdiReceiverSettings
				{
					SourceName = normalizedSourceName,
					ReceiverName = string.IsNullOrWhiteSpace(receiverName)
						? $"AudioVideo.IO Shared Receiver - {normalizedSourceName}"
						: receiverName.Trim(),
					AutoStart = false
				});
				// The hub owns the receiver, so disposing the hub on the last release also
				// disposes the receiver.
				NdiVideoFrameHub hub = new(receiver, ownsReceiver: true);

				// The receiver is started exactly once per source, no matter how many worker views lease the hub.
				receiver.Start();

				entry = new SharedReceiverEntry(normalizedSourceName, hub);
				_entries.Add(normalizedSourceName, entry);
			}

			// The count is raised under the same lock that Release uses, so a lease can never see
			// an entry that is being removed.
			entry.ReferenceCount++;
			return NdiSharedReceiverLease.Create(entry);
		}
	}

	private static void Release(SharedReceiverEntry entry)
	{
		lock (_syncRoot)
		{
			// Guards against driving the count below zero if Release runs more than once for the
			// same entry.
			if (entry.ReferenceCount <= 0)
			{
				return;
			}

			entry.ReferenceCount--;

			if (entry.ReferenceCount > 0)
			{
				return;
			}

			// The entry is removed before the hub is disposed, so a concurrent Acquire waiting on
			// the lock builds a fresh receiver instead of reusing a disposed one.
			_entries.Remove(entry.SourceName);
			entry.Hub.Dispose();
		}
	}

	internal sealed class SharedReceiverEntry(string sourceName, NdiVideoFrameHub hub)
	{
		public string SourceName { get; } = sourceName;
		public NdiVideoFrameHub Hub { get; } = hub;
		public int ReferenceCount { get; set; }
	}

	/// <summary>
	/// Holds one reference to a shared receiver distributor.
	/// </summary>
	public sealed class NdiSharedReceiverLease : IDisposable
	{
		private SharedReceiverEntry? _entry;

		internal static NdiSharedReceiverLease Create(SharedReceiverEntry entry)
		{
			return new NdiSharedReceiverLease(entry);
		}

		private NdiSharedReceiverLease(SharedReceiverEntry entry)
		{
			_entry = entry;
			Hub = entry.Hub;
		}

		/// <summary>
		/// Gets the distributor shared by all active leases for this source.
		/// </summary>
		public NdiVideoFrameHub Hub { get; }

		/// <summary>
		/// Gets the shared receiver.
		/// </summary>
		public NdiReceiver Receiver => Hub.Receiver;

		public void Dispose()
		{
			// Clearing the field before releasing makes a second Dispose a no-op, so one lease
			// never decrements the count twice.
			SharedReceiverEntry? entry = _entry;

			if (entry == null)
			{
				return;
			}

			_entry = null;
			Release(entry);
		}
	}
}
