/*
 * Wraps a toolkit animation-options object. It exposes the object's offset as an int and keeps a
 * typed play mode, which it writes into the wrapped object as an upper-case name.
 */
using System;

namespace BRARETEC.WelleNo
{
	public class AnimationOptions
	{
		internal GSTK5Lib.AnimationOptions GsAnimationOptions;

		public AnimationOptions(GSTK5Lib.AnimationOptions animationOptions)
		{
			GsAnimationOptions = animationOptions;
		}

		public AnimationOptions()
		{
			GsAnimationOptions = new GSTK5Lib.AnimationOptions();
		}

		public int Offset { get => (int)GsAnimationOptions.offset; set => GsAnimationOptions.offset = value; }

		private AnimationPlayMode _PlayMode = AnimationPlayMode.Forward;
		/// <summary>
		/// The setter writes the enum name in upper case, so Backward becomes "BACKWARD". The
		/// getter returns only the cached field, and the default Forward is not written to the
		/// wrapped object until PlayMode is set.
		/// </summary>
		public AnimationPlayMode PlayMode { get => _PlayMode; set { _PlayMode = value; GsAnimationOptions.playMode = value.ToString().ToUpper(); } }

		public enum AnimationPlayMode
		{
			First, Forward, Backward, Last, Demand, Stop
		}
	}
}
