namespace vMixConnector
{
	/// <summary>
	/// Extension methods on int and double, so values convert inline.
	/// </summary>
	public static class ConversionHelper
	{
		/// <summary>
		/// Converts a int (0-100) to float usable for vMix (0-1)
		/// </summary>
		/// <param name="volume">int (0-100)</param>
		/// <returns></returns>
		public static double AudioVolumeToAmplitude(this int volume)
		{
			//vMix works with logarithmic volumes, specifically with the amplitude.
			//To get the exact same value you would need to know the internal fine values that are not available in vMix via functions.
			//-> Raise by power of 4 to get a good approximation.
			return System.Math.Pow(((double)volume) / 100.0, 4.0);
		}
		/// <summary>
		/// Converts a value (0-1) used by vMix to 0-100
		/// </summary>
		/// <param name="amplitude">a value (0-1) used by vMix</param>
		/// <returns></returns>
		public static int AudioAmplitudeToVolume(this double amplitude)
		{
			// Inverse of the power of 4, so 0.0625 gives 0.5 and then 50. Convert.ToInt32 rounds
			// half to even rather than truncating, so a value of exactly 12.5 becomes 12.
			return System.Convert.ToInt32(System.Math.Pow(amplitude, 1.0 / 4.0) * 100.0);
		}
		/// <summary>
		/// Converts a XML volume to int (0-100)
		/// </summary>
		/// <param name="xmlVolume">Value from master.volume</param>
		/// <returns></returns>
		public static int AudioXmlVolumeToVolume(this double xmlVolume)
		{
			// The XML value is divided by 100 before the fourth root, so an XML volume of 100
			// becomes amplitude 1 and then 100.
			return (xmlVolume / 100.0).AudioAmplitudeToVolume();
		}
	}
}
