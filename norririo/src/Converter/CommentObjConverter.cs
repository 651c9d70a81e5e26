/*
 * Shows a Comment object's text in a TextBox and writes edited text back into it. Convert returns
 * an empty string when the comment or its text is null. ConvertBack finds the Comment through the
 * DataContext of the TextBox passed as the parameter, falling back to a SingleEntry's CommentObj.
 * It stores the text and then copies it onto the entry's own Comment property.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows;
using WPFLocalizeExtension.Extensions;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;

namespace norririo.Converter
{
	public class CommentObjConverter : DependencyObject, IValueConverter
	{
		//convert from comment to string
		public Object Convert(Object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null value passes this cast and is handled just below; any other type makes it
			// throw.
			Comment c = (Comment)value;
			if (c == null)
			{
				return "";
			}

			if (c.CommentValue == null)
			{
				return "";
			}

			return c.CommentValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			Comment commentobj = null;
			if (parameter is System.Windows.Controls.TextBox)
			{
				commentobj = (((System.Windows.Controls.TextBox)parameter).DataContext) as Comment;
				if (commentobj == null)
				{
					commentobj = ((((System.Windows.Controls.TextBox)parameter).DataContext) as SingleEntry).CommentObj;
				}
			}

			// This assumes the parameter was a TextBox whose DataContext is a Comment or a
			// SingleEntry.
			commentobj.CommentValue = (String)value;

			//update local property comment!!!
			commentobj.SingleEntry.Comment = commentobj.CommentValue;

			// The same Comment object is returned, so the binding source keeps its reference and
			// now holds the new text.
			return commentobj;
		}
	}
}
