using NewTek;
using NewTek.NDI;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using BRARETEC.Exceptions;

namespace AudioVideo.IO.NDI;

/// <summary>
/// Publishes rendered video frames as an NDI source from a background send thread and
/// reports the source's program and preview tally state.
/// </summary>
public class NdiWpfSender : BRARETEC.SimpleBindableBase, IDisposable, IExternalOutput
{
	#region Properties

	/// <summary>
	/// 60000/1000 gives 60 frames per second; 60000/1001 would give about 59.94.
	/// </summary>
	private int _NdiFrameRateNumerator = 60000;

	/// <summary>
	/// NDI output's frame rate numerator. Required.
	/// </summary>
	[Category("NewTek NDI")]
	[Description("NDI output frame rate numerator. Required.")]
	public int NdiFrameRateNumerator
	{
		get => _NdiFrameRateNumerator;
		set => SetProperty(ref _NdiFrameRateNumerator, value);
	}
	private int _NdiFrameRateDenominator = 1000;

	/// <summary>
	/// NDI output's frame rate denominator. Required.
	/// </summary>
	[Category("NewTek NDI")]
	[Description("NDI output frame rate denominator. Required.")]
	public int NdiFrameRateDenominator
	{
		get => _NdiFrameRateDenominator;
		set => SetProperty(ref _NdiFrameRateDenominator, value);
	}

	private bool _NdiIsProgressive = true;

	/// <summary>
	/// NDI output is progressive. Required.
	/// </summary>
	[Category("NewTek NDI")]
	[Description("NDI output frame is progressive. Required.")]
	public bool NdiIsProgressive
	{
		get => _NdiIsProgressive;
		set => SetProperty(ref _NdiIsProgressive, value);
	}

	private string _NdiName = "Unnamed - Fix Me.";

	/// <summary>
	/// NDI output name as it will show up on receivers. Required.
	/// </summary>
	[Category("NewTek NDI")]
	[Description("NDI output name as displayed to receivers. Required.")]
	public string NdiName
	{
		get => _NdiName;
		set
		{
			// Sanitize the name for NDI display
			string sanitized = SanitizeNdiSourceName(value);
			// The sender is recreated only when the sanitized name actually changes.
			if (SetProperty(ref _NdiName, sanitized))
				OnNdiSenderPropertyChanged();
		}
	}

	private List<string> _NdiGroups = new();

	/// <summary>
	/// NDI groups this sender will belong to. Optional.
	/// </summary>
	[Category("NewTek NDI")]
	[Description("NDI groups this sender will belong to. Optional.")]
	public List<string> NdiGroups
	{
		get => _NdiGroups;
		set
		{
			if (SetProperty(ref _NdiGroups, value))
				OnNdiSenderPropertyChanged();
		}
	}

	private bool _NdiClockToVideo = true;

	/// <summary>
	/// If clocked to video, NDI will rate-limit drawing to the specified frame rate.
	/// </summary>
	[Category("NewTek NDI")]
	[Description("If clocked to video, NDI will rate limit drawing to the specified frame rate. Defaults to true.")]
	public bool NdiClockToVideo
	{
		get => _NdiClockToVideo;
		set
		{
			if (SetProperty(ref _NdiClockToVideo, value))
				OnNdiSenderPropertyChanged();
		}
	}

	private bool _IsOnProgram = false;
	/// <summary>
	/// True if some receiver has this source on program out. Read-only.
	/// </summary>
	[Category("NewTek NDI")]
	[Description("True if some receiver has this source on program out.")]
	public bool IsOnProgram
	{
		get => _IsOnProgram;
		set => SetProperty(ref _IsOnProgram, value);
	}

	private bool _IsOnPreview = false;
	/// <summary>
	/// True if some receiver has this source on preview out. Read-only.
	/// </summary>
	[Category("NewTek NDI")]
	[Description("True if some receiver has this source on preview out.")]
	public bool IsOnPreview
	{
		get => _IsOnPreview;
		set => SetProperty(ref _IsOnPreview, value);
	}

	private bool isPausedValue = false;

	/// <summary>
	/// If True, the send thread does not send, taking no CPU time.
	/// </summary>
	[Category("NewTek NDI")]
	[Description("If True, the send thread does not send, taking no CPU time.")]
	public bool IsSendPaused
	{
		get => isPausedValue;
		set => SetProperty(ref isPausedValue, value);
	}

	#endregion

	#region Private members

	private string _currentNdiName = string.Empty;
	private string _currentSenderConfiguration = string.Empty;
	private readonly object sendInstanceLock = new();
	private IntPtr sendInstancePtr = IntPtr.Zero;
	private bool _disposed = false;
	/// <summary>
	/// Both the producer and the send thread trim to this bound, so at most three unsent frame
	/// buffers are held.
	/// </summary>
	private const int MaxPendingFrames = 3;
	private BlockingCollection<NDIlib.video_frame_v2_t> pendingFrames = [];
	private Thread? sendThread = null;
	private bool exitThread = false;
	#endregion

	/// <summary>
	/// Creates an NDI sender and starts its asynchronous send thread.
	/// </summary>
	/// <exception cref="PlatformNotSupportedException">Thrown if the installed NDI runtime rejects this CPU architecture.</exception>
	/// <exception cref="InvalidOperationException">Thrown if NDI can not be initialized.</exception>
	public NdiWpfSender()
	{
		_NdiName = SanitizeNdiSourceName(_NdiName);
		// The runtime must be initialized before the first send instance is created in
		// InitializeNdi.
		EnsureNdiRuntimeInitialized();
		InitializeNdi();
		sendThread = new(SendThreadProc)
		{
			IsBackground = true,
			Name = "WpfNdiSendThread"
		};
		sendThread.Start();
	}

	/// <summary>
	/// Disposes the NDI sender and releases resources.
	/// </summary>
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Finalizer to ensure resources are released if Dispose is not called.
	/// </summary>
	~NdiWpfSender()
	{
		Dispose(false);
	}

	/// <summary>
	/// Disposes the NDI sender and releases resources.
	/// </summary>
	/// <param name="disposing">
	/// True if called from Dispose method, false if called from finalizer.
	/// </param>
	protected virtual void Dispose(bool disposing)
	{
		if (_disposed)
			return;

		if (disposing)
		{
			// Signal the thread to exit and wait for it
			exitThread = true;
			if (sendThread != null)
			{
				// The send thread is joined before the queue is drained, so it cannot take or free
				// a buffer while it is being drained here.
				sendThread.Join();
				sendThread = null;
			}
			pendingFrames.CompleteAdding();
			while (pendingFrames.Count > 0)
			{
				Marshal.FreeHGlobal(pendingFrames.Take().p_data);
			}
			pendingFrames.Dispose();
		}

		// Release NDI send instance
		if (sendInstancePtr != IntPtr.Zero)
		{
			NDIlib.send_destroy(sendInstancePtr);
			sendInstancePtr = IntPtr.Zero;
		}

		// Cleanup NDI runtime
		NDIlib.destroy();

		_disposed = true;
	}

	/// <summary>
	/// Sets the NDI display mode.
	/// </summary>
	/// <param name="displayMode">
	/// DisplayMode value defined in DisplayMode.cs
	/// </param>
	public void SetDisplayMode(DisplayMode displayMode)
	{
		DisplayModeConfiguration dmc = DisplayModeConfiguration.GetDisplayModeConfiguration(displayMode);
		SetDisplayMode(dmc);
	}
	/// <summary>
	/// Sets the NDI display mode.
	/// </summary>
	/// <param name="displayModeConfiguration">
	/// DisplayModeConfiguration obtained from DisplayModeConfiguration.GetDisplayModeConfiguration.
	/// </param>
	public void SetDisplayMode(DisplayModeConfiguration displayModeConfiguration)
	{
		NdiFrameRateNumerator = displayModeConfiguration.TimeScale;
		NdiFrameRateDenominator = displayModeConfiguration.DisplayDuration;
		NdiIsProgressive = !displayModeConfiguration.IsInterlaced;
	}

	/// <summary>
	/// Sets the NDI sender name.
	/// </summary>
	/// <param name="name">
	/// NDI sender name as it will show up on receivers.
	/// </param>
	public void SetSenderName(string name)
	{
		NdiName = name;
	}

	/// <summary>
	/// Queues a copy of a rendered frame for sending.
	/// </summary>
	/// <param name="vfc">Frame to send.</param>
	public void OnRender(VideoFrameContent vfc)
	{
		if (vfc == null)
			return;

		// Sends a copy so the caller may reuse or release its frame as soon as this returns.
		using var copyVfc = vfc.GetCopy();

		if (copyVfc == null)
			return;

		var metadata = copyVfc.Metadata;
		int frameRateNumerator = metadata != null && metadata.FrameRateNumerator > 0 ? metadata.FrameRateNumerator : NdiFrameRateNumerator;
		int frameRateDenominator = metadata != null && metadata.FrameRateDenominator > 0 ? metadata.FrameRateDenominator : NdiFrameRateDenominator;
		float pictureAspectRatio = metadata != null && metadata.PictureAspectRatio > 0 ? metadata.PictureAspectRatio : copyVfc.AspectRatio;
		// A timecode that is missing or not positive falls back to asking NDI to synthesize one.
		long timecode = metadata != null && metadata.Timecode > 0 && metadata.Timecode != NDIlib.send_timecode_synthesize ? metadata.Timecode : NDIlib.send_timecode_synthesize;

		// Take ownership of the copy's unmanaged frame buffer
		IntPtr frameDataPtr = copyVfc.DetachBuffer();

		// Fill in NDI frame struct
		var frame = new NDIlib.video_frame_v2_t
		{
			xres = copyVfc.Width,
			yres = copyVfc.Height,
			FourCC = NDIlib.FourCC_type_e.FourCC_type_BGRA,
			frame_rate_N = frameRateNumerator,
			frame_rate_D = frameRateDenominator,
			picture_aspect_ratio = (float)pictureAspectRatio,
			frame_format_type = NdiIsProgressive ? NDIlib.frame_format_type_e.frame_format_type_progressive : NDIlib.frame_format_type_e.frame_format_type_interleaved,
			timecode = timecode,
			p_data = frameDataPtr,
			line_stride_in_bytes = copyVfc.Stride,
			p_metadata = IntPtr.Zero,
			timestamp = 0
		};

		// If the queue refuses the frame, nobody else will free the buffer, so it is freed here.
		if (!AddFrame(frame))
		{
			Marshal.FreeHGlobal(frameDataPtr);
		}
	}

	#region Private methods
	/// <summary>
	/// Called from set properties to re-initialize NDI.
	/// </summary>
	private void OnNdiSenderPropertyChanged()
	{
		InitializeNdi();
	}

	/// <summary>
	/// Sanitizes the name of an NDI source for safe display and network compatibility.
	/// </summary>
	/// <param name="name">
	/// Proposed name of the NDI source.
	/// </param>
	/// <returns>
	/// Sanitized name of the NDI source.
	/// </returns>
	private static string SanitizeNdiSourceName(string name)
	{
		// Default to "AudioVideo.IO NDI" if name is empty or null
		string sanitized = string.IsNullOrWhiteSpace(name) ? "AudioVideo.IO NDI" :
			// Replace characters that are not allowed in a source name with a space
			System.Text.RegularExpressions.Regex.Replace(name.Trim(), @"[\\/:*?""<>|]", " ");

		// Limit the name to 253 characters.
		return sanitized.Length <= 253 ? sanitized : sanitized.Substring(0, 253);
	}

	/// <summary>
	/// Initializes the shared NDI runtime. This must be established before any receiver can
	/// create an NDI finder or receiver, so it deliberately does not depend on sender creation.
	/// </summary>
	/// <exception cref="PlatformNotSupportedException">Thrown if the installed NDI runtime rejects this CPU architecture.</exception>
	/// <exception cref="InvalidOperationException">Thrown if NDI reports any other initialization failure.</exception>
	private void EnsureNdiRuntimeInitialized()
	{
		if (NDIlib.initialize())
			return;

		Exception exception = NDIlib.is_supported_CPU()
			? new InvalidOperationException("Unable to initialize NDI.")
			: new PlatformNotSupportedException("CPU incompatible with NDI.");
		ExceptionHandler.HandleException(exception, $"NDI Init: {exception.Message}", this);
		throw exception;
	}

	private void InitializeNdi()
	{
		// Ensure Name is sanitized
		string safeName = SanitizeNdiSourceName(NdiName);
		List<string>? sanitizedGroups = NdiGroups?.Where(group => !string.IsNullOrWhiteSpace(group)).Select(group => group.Trim()).ToList() ?? [];

		// This key holds everything the send instance is created from, so property sets that
		// change nothing do not rebuild the sender.
		string desiredSenderConfiguration = $"{safeName}|{NdiClockToVideo}|{string.Join(",", sanitizedGroups)}";

		lock (sendInstanceLock)
		{
			// The lock is shared with the send thread, so the instance is never destroyed while a
			// frame is being sent.
			if (sendInstancePtr != IntPtr.Zero && _currentSenderConfiguration == desiredSenderConfiguration)
				return; // No re-creation needed

			if (string.IsNullOrWhiteSpace(safeName))
				return; // Cannot create NDI sender without a valid name

			// Destroy existing NDI sender if present before recreating
			if (sendInstancePtr != IntPtr.Zero)
			{
				NDIlib.send_destroy(sendInstancePtr);
				sendInstancePtr = IntPtr.Zero;
				_currentNdiName = string.Empty;
				_currentSenderConfiguration = string.Empty;
			}

			// Convert NDI name to UTF8 pointer
			IntPtr ptrNdiName = UTF.StringToUtf8(safeName);

			// Convert NDI groups to comma-separated UTF8 pointer if any groups exist
			IntPtr ptrNdiGroups = IntPtr.Zero;

			try
			{
				if (sanitizedGroups.Count > 0)
				{
					StringBuilder sb = new();
					for (int i = 0; i < sanitizedGroups.Count; i++)
					{
						sb.Append(sanitizedGroups[i]);
						if (i < sanitizedGroups.Count - 1)
							sb.Append(',');
					}
					ptrNdiGroups = UTF.StringToUtf8(sb.ToString());
				}

				// Create sender description
				var sendInstance = new NDIlib.send_create_t
				{
					p_ndi_name = ptrNdiName,
					p_groups = ptrNdiGroups,
					clock_video = NdiClockToVideo,
					clock_audio = false
				};

				// Create send instance
				sendInstancePtr = NDIlib.send_create(ref sendInstance);
				if (sendInstancePtr == IntPtr.Zero)
				{
					ExceptionHandler.HandleException(new InvalidOperationException("Failed to create send instance."),
					$"NDI Init: Failed to create send instance.", this);
					return;
				}

				_currentNdiName = safeName;
				_currentSenderConfiguration = desiredSenderConfiguration;
			}
			finally
			{
				// The name and group strings are freed after send_create whether it succeeded or
				// not; freeing a zero pointer has no effect.
				Marshal.FreeHGlobal(ptrNdiName);
				Marshal.FreeHGlobal(ptrNdiGroups);
			}
		}
	}
	#endregion

	#region Send thread methods

	private void SendThreadProc()
	{
		bool isOnProgramOld = false;
		bool isOnPreviewOld = false;
		NDIlib.tally_t tally_state = new()
		{
			on_program = isOnProgramOld,
			on_preview = isOnPreviewOld
		};
		while (!exitThread)
		{
			// Try to acquire the lock without blocking
			if (Monitor.TryEnter(sendInstanceLock))
			{
				try
				{
					// Safety check in case sender was disposed mid-loop
					if (sendInstancePtr == IntPtr.Zero)
					{
						Thread.Sleep(20);
						continue;
					}
					// Now actually attempt to dequeue
					if (pendingFrames.TryTake(out NDIlib.video_frame_v2_t frame, 250))
					{
						// Frames left behind after taking one are trimmed to two, so a slow send
						// skips to newer frames instead of falling behind.
						while (pendingFrames.Count > MaxPendingFrames - 1)
						{
							Marshal.FreeHGlobal(pendingFrames.Take().p_data);
						}
						if (!IsSendPaused)
							NDIlib.send_send_video_v2(sendInstancePtr, ref frame);
						// The buffer is freed even while paused, so a paused sender does not hold
						// on to frames.
						Marshal.FreeHGlobal(frame.p_data);
					}

					// Check receiver tally status
					NDIlib.send_get_tally(sendInstancePtr, ref tally_state, 0);
				}
				catch (OperationCanceledException)
				{
					// Retire the pending frame queue once it has been cancelled.
					pendingFrames.CompleteAdding();
				}
				catch
				{
				}
				finally
				{
					Monitor.Exit(sendInstanceLock);
				}
			}
			else
			{
				// Could not get the lock immediately; sleep to avoid tight spin
				Thread.Sleep(20);
			}

			// Update UI properties if tally state has changed
			if (isOnProgramOld != tally_state.on_program || isOnPreviewOld != tally_state.on_preview)
			{
				isOnProgramOld = tally_state.on_program;
				isOnPreviewOld = tally_state.on_preview;

				// The tally setters raise property change notifications on the send thread, not on
				// the UI thread.
				IsOnProgram = isOnProgramOld;
				IsOnPreview = isOnPreviewOld;
			}
		}
	}
	#endregion Send thread methods

	/// <summary>
	/// Adds a video frame to the pending frames queue for sending via NDI.
	/// </summary>
	/// <param name="frame">Frame to be added to the pending frames queue.</param>
	/// <returns>True if the frame was successfully added or the oldest pending frame was discarded to make room; otherwise False.</returns>
	public bool AddFrame(NDIlib.video_frame_v2_t frame)
	{
		try
		{
			// Dropping the oldest frames first caps the queue at MaxPendingFrames and frees each
			// dropped buffer.
			while (pendingFrames.Count >= MaxPendingFrames)
			{
				Marshal.FreeHGlobal(pendingFrames.Take().p_data);
			}

			pendingFrames.Add(frame);
		}
		catch (OperationCanceledException)
		{
			// Retire the pending frame queue once it has been cancelled.
			pendingFrames.CompleteAdding();
			return false;
		}
		catch
		{
			return false;
		}
		return true;
	}
}
