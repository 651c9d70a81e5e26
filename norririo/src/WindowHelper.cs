/*
 * Reports whether the application has an open window of type T or a derived type, optionally one
 * whose Name matches exactly with case; a null or empty name matches any window of that type.
 */
using System;
using System.Linq;
using System.Windows;

namespace norririo
{
    static class WindowHelper
	{
		public static bool IsWindowOpen<T>(string name = "") where T : Window
		{
			return string.IsNullOrEmpty(name)
			   ? Application.Current.Windows.OfType<T>().Any()
			   : Application.Current.Windows.OfType<T>().Any(w => w.Name.Equals(name));
		}
	}
}
