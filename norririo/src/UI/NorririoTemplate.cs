/*
 * Reads summary metadata from a SQL Server Compact template file so the template can be listed and
 * described. LoadFromFilename sets Filepath, then calls ReadMetaData and returns null when reading
 * fails. ReadMetaData opens the file, counts the rows in three tables and reads the competition
 * name, location and start date. The properties are plain auto-properties, so setting them does
 * not raise PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Data.SqlServerCe;
using System.IO;
using System.Runtime.CompilerServices;
using norririo.resources.Annotations;
using norririo.resources;

namespace norririo.UI
{
	public class NorririoTemplate : INotifyPropertyChanged
	{
		public string Filepath { get; set; }

		public string Filename
		{
			get
			{
				return Path.GetFileName(Filepath);
			}
		}

		public string Competitionname { get; set; }
		public string Location { get; set; }
		public DateTime Startdate { get; set; }
		public int EventCount { get; set; }
		public int SingleEntryCount { get; set; }
		public int MultiEntryCount { get; set; }

		/// <summary>
		/// Failures are not thrown to the caller; ReadMetaData has already logged them as warnings.
		/// </summary>
		public static NorririoTemplate LoadFromFilename(string filename)
		{
			var result = new NorririoTemplate();
			result.Filepath = filename;
			if (result.ReadMetaData())
			{
				return result;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Returns true on success and false after logging any exception; a failure partway through
		/// can leave some counts already overwritten, because each is assigned as soon as its query
		/// returns.
		/// </summary>
		public bool ReadMetaData()
		{
			try
			{
				SqlCeConnection DB = new SqlCeConnection();
				SqlCeCommand command = new SqlCeCommand();
				command.CommandType = System.Data.CommandType.Text;
				// The password connection string is tried first; if opening throws, a fresh
				// connection without a password is tried, and if that open also throws, the outer
				// catch returns false.
				try
				{
					DB.ConnectionString = "Data Source=" + Filepath + ";Persist Security Info=True;Password=YOUR_TEMPLATE_DB_PASSWORD";
					command.Connection = DB;
					DB.Open();
				}
				catch (Exception e)
				{
					GlobalListener.Instance.NotifyGlobalLog(this, "Unable to read Template. Maybe too old, trying fallback", GlobalLogLevel.Warning);
					DB = new SqlCeConnection();
					DB.ConnectionString = "Data Source=" + Filepath + ";Persist Security Info=True";
					command.Connection = DB;
					DB.Open();
				}
				// gen query
				command.CommandText = "SELECT COUNT(*) from Singleentries;";
				// The cast unboxes the scalar as int, so a value of another type would throw
				// InvalidCastException and end in the outer catch.
				this.SingleEntryCount = (int)command.ExecuteScalar();
				command.CommandText = "SELECT COUNT(*) from Multientries;";
				this.MultiEntryCount = (int)command.ExecuteScalar();
				command.CommandText = "SELECT COUNT(*) from Events;";
				this.EventCount = (int)command.ExecuteScalar();

				SqlCeCommand cmdComps = new SqlCeCommand("SELECT Name,LocationName,Start from Competitions", DB);
				SqlCeDataReader dataReader = cmdComps.ExecuteReader();
				Competitionname = "";
				Location = "";
				// With several competition rows, names and locations are concatenated with no
				// separator and Startdate keeps the last row's date; with no rows both strings
				// stay empty and Startdate keeps its previous value.
				while (dataReader.Read())
				{
					Competitionname += dataReader[0].ToString();
					Location += dataReader[1].ToString();
						string ds = dataReader[2].ToString();
						// Parses with the current culture; text that cannot be parsed throws and
						// the method returns false.
						Startdate = DateTime.Parse(ds);
					// Keeps only the date part, so a parsed value at 14:30 becomes 00:00 on the
					// same day.
					Startdate = new DateTime(Startdate.Year, Startdate.Month, Startdate.Day);
					}
				DB.Close();
				return true;
			}
			catch (Exception ex)
			{
				GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Warning);
				return false;
			}
		}

		/// <summary>
		/// Gets the Filepath.
		/// </summary>
		/// <returns>The Filepath.</returns>

		public override string ToString() {
			return Filepath;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		[NotifyPropertyChangedInvocator]
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
