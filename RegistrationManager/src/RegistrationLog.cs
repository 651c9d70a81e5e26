/*
 * Appends one timestamped line per registration event to a daily log file, but only while the
 * application setting WriteRegistrationLog is on. Each public Log method builds its text from
 * localized resource keys, joins the fields with a wide separator and the items inside a field
 * with a narrower one, and passes the result to WriteLine and then Write. GetEntryInfo and
 * GetCompetitorInfo render entries and competitors in one shared format, so every line that
 * mentions them matches. The object reads the running App for its settings, its license data and
 * the open database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using norririo;
using norririo.competition;
using norririo.competition.Helper;
using norririo.Converter;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using WPFLocalizeExtension.Extensions;

namespace RegistrationManager
{
  public class RegistrationLog
  {
    private App _app;
    /// <summary>
    /// This goes between the top-level fields of a log line, while subSeperator splits the parts
    /// inside one field, such as competition names or the name, event and entry value of an entry.
    /// </summary>
    private string seperator = "   |   ";
    private string subSeperator = "   -   ";
    /// <summary>
    /// One converter instance is reused to format entry values in GetEntryInfo.
    /// </summary>
    private EntryValueConverter evc;

    public string LogFile { get; private set; }

    public RegistrationLog(string path)
    {
      // The cast requires that the current WPF Application be this program's App, or construction
      // throws.
      _app = (App)Application.Current;

      // The date is fixed when the object is built, so lines written after midnight still go to
      // the file named for the construction day.
      this.LogFile = Path.Combine(path, "Reg_" + DateTime.Now.ToString("yyyy-MM-dd") + ".log");
      // Path.Combine only joins strings, so it is fine to compute the file name before the
      // directory exists.
      if (!Directory.Exists(path))
      {
        Directory.CreateDirectory(path);
      }

      evc = new EntryValueConverter();
    }


    public void Write(string content)
    {
      // The setting is checked on every call, so turning logging on or off takes effect at once,
      // with no need to build a new log object.
      if (!_app.Settings.WriteRegistrationLog)
      {
        return;
      }

      // Each Write call adds its own timestamp prefix, so text split over several Write calls
      // would get several prefixes on one line.
      var dateTime = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
      var logPrefix = "[" + dateTime + "]   ";
      // AppendAllText creates the file if it is missing and adds no line break, which is why
      // WriteLine supplies one.
      File.AppendAllText(LogFile, logPrefix + content);
    }

    public void WriteLine(string line)
    {
      this.Write(line + Environment.NewLine);
    }

    private string GetLicenseInfo()
    {
      string result = _app.LicenseName;
      if (!_app.IsLicensed)
      {
        // When the app is unlicensed, the license name is still shown, but in parentheses after
        // the localized "not licensed" text.
        result = "norririo.resources:ui:not_licensed".GetLocalizedValue<string>() + " (" + _app.LicenseName + ")";
      }

      return result;
    }

    public void LogAppStartup()
    {
      // The fields are written in this order: event text, product, license, version, client name
      // and client GUID.
      WriteLine("norririo.resources:ui:application_started".GetLocalizedValue<string>() + seperator + _app.ProductName + seperator + GetLicenseInfo() + seperator + _app.VersionString + seperator + _app.Settings.Clientname + seperator + _app.Settings.ClientGuid.ToString());
    }

    public void LogAppShutdown()
    {
      WriteLine("norririo.resources:ui:application_closed".GetLocalizedValue<string>() + seperator + _app.ProductName + seperator + GetLicenseInfo() + seperator + _app.VersionString + seperator + _app.Settings.Clientname + seperator + _app.Settings.ClientGuid.ToString());
    }

    public void LogCompetitionChanged()
    {
      string serie = "";
      // If there is no series, or it has no competitions, the competition list stays empty and the
      // line shows two separators next to each other.
      if (_app.DataBase.Serie != null && _app.DataBase.Serie.Competitions != null && _app.DataBase.Serie.Competitions.Count > 0)
      {
        for (int i = 0; i < _app.DataBase.Serie.Competitions.Count; i++)
        {
          if (i > 0)
          {
            serie += subSeperator;
          }
          // For example, competitions named A and B give "A   -   B".
          serie += _app.DataBase.Serie.Competitions[i].Name;
        }
      }

      // The null-conditional operator leaves the text after "-> " empty when no competition is
      // selected.
      WriteLine("norririo.resources:ui:competitions".GetLocalizedValue<string>() + seperator + serie + seperator + "-> " + _app.CurrentCompetition?.Name);
    }

    public void LogDatabaseChanged()
    {
      WriteLine("norririo.resources:ui:database".GetLocalizedValue<string>() + seperator + _app.DataBase?.FilePath);
    }

    public void LogEntrySelected(Entry entry)
    {
      WriteLine("norririo.resources:ui:entry_selected".GetLocalizedValue<string>() + seperator + GetEntryInfo(entry));
    }

    public void Log(EntryLogItem eli)
    {
      string action = "";
      string feeInfo = "";
      string regCardInfo = "";
      string entryInfo = "";

      if (eli != null)
      {
        // The action text is looked up by a key built from the enum name, so each EntryLogItem
        // action value needs a matching resource.
        action = ("norririo.resources:ui:EntryAction_" + eli.Action.ToString()).GetLocalizedValue<string>();
        // Comparing with true means only an explicit true adds the late marker.
        if (eli.IsLate == true)
        {
          action += " (" + "norririo.resources:ui:late".GetLocalizedValue<string>() + ")";
        }


        if (eli.PrintReceipt == true)
        {
          feeInfo = "norririo.resources:ui:PrintFeeReceipt".GetLocalizedValue<string>();
          if (eli.PrintCopy == true)
          {
            feeInfo += " + " + "norririo.resources:ui:copy".GetLocalizedValue<string>();
          }
          // The fee is formatted with N2 in the current culture, so 12.5 becomes "12.50", or
          // "12,50" under a comma-decimal culture.
          feeInfo += " (" + eli.Fee.ToString("N2") + " " + eli.FeeCurrency + " - \"" + eli.FeeRemark + "\")";
        }

        regCardInfo = eli.PrintRegistrationCard == true ? "norririo.resources:ui:PrintRegistrationCard".GetLocalizedValue<string>() : "";

        entryInfo = GetEntryInfo(eli.Entry);
      }
      // For a null item all four parts are empty, and the line consists only of separators.
      this.WriteLine(action + seperator + entryInfo + seperator + feeInfo + seperator + regCardInfo);
    }

    public void LogEntryLogPrint(List<EntryLogItem> logList, string info = "")
    {
      var action = "norririo.resources:ui:log".GetLocalizedValue<string>() + " " + "norririo.resources:ui:print".GetLocalizedValue<string>();
      int listCount = 0;
      // A null list is logged as zero elements, so the line is still written.
      if (logList != null)
      {
        listCount = logList.Count;
      }
      var entries = "norririo.resources:ui:elements".GetLocalizedValue<string>() + ": " + listCount.ToString();

      this.WriteLine(action + seperator + entries + seperator + info);
    }

    public void LogEntryLogClear(List<EntryLogItem> logList)
    {
      var action = "norririo.resources:ui:log".GetLocalizedValue<string>() + " " + "norririo.resources:ui:clear".GetLocalizedValue<string>();
      int listCount = 0;
      if (logList != null)
      {
        listCount = logList.Count;
      }
      var entries = "norririo.resources:ui:elements".GetLocalizedValue<string>() + ": " + listCount.ToString();

      this.WriteLine(action + seperator + entries);
    }

    public void LogNew(Competitor comp)
    {
      string newType = "norririo.resources:ui:new_only".GetLocalizedValue<string>() + ": ";
      string compInfo = "";
      if (comp != null)
      {
        if (comp.Type == CompetitorType.Single)
        {
          newType += "norririo.resources:ui:competitor".GetLocalizedValue<string>();
        }
        else if (comp.Type == CompetitorType.Relay)
        {
          newType += "norririo.resources:ui:relay".GetLocalizedValue<string>();
        }
        compInfo = GetCompetitorInfo(comp);
      }
      this.WriteLine(newType + seperator + compInfo);
    }

    public void LogEntrySearch(Entry entry, bool isManual)
    {
      this.LogSearch("norririo.resources:ui:entry".GetLocalizedValue<string>() + seperator + GetEntryInfo(entry), isManual);
    }

    public void LogCompetitorSearch(Competitor comp, bool isManual)
    {
      this.LogSearch("norririo.resources:ui:competitor".GetLocalizedValue<string>() + seperator + GetCompetitorInfo(comp), isManual);
    }

    private void LogSearch(string content, bool isManual)
    {
      // isManual chooses between the localized "manual" and "scan" labels that show how the search
      // was started.
      string searchType = isManual ? "norririo.resources:ui:manual".GetLocalizedValue<string>() : "norririo.resources:ui:scan".GetLocalizedValue<string>();
      string search = "norririo.resources:ui:search".GetLocalizedValue<string>();
      this.WriteLine(search + seperator + searchType + seperator + content);
    }

    private string GetEntryInfo(Entry entry)
    {
      // A null entry gives an empty string, so the callers still write their line.
      if (entry == null)
      {
        return "";
      }

      string entryvalue = "norririo.resources:ui:ev".GetLocalizedValue<string>() + ": ";
      // Only values of -1 or below print as "-", while 0 and above go through the converter, which
      // also receives the entry.
      if (entry.EntryValue > -1)
      {
        string ev = (string)evc.Convert(entry.EntryValue, typeof(string), entry, null);
        entryvalue += ev;
      }
      else
      {
        entryvalue += "-";
      }

      string bib = "";
      string entryType = "";
      string club = "";
      string nameClub = "";
      string eventInfo = "";
      string relayMembers = "";
      string compName = "";
      string rawText = "";

      // Competitor is read with no null check, so every entry passed in must have one.
      if (entry.Competitor.Type == CompetitorType.Relay)
      {
        if (entry.RelayMembers != null)
        {
          // Members are sorted by Order and numbered from 1, so bibs 101 and 102 give "1: 101   2:
          // 102".
          RelayMember[] rms = entry.RelayMembers.OrderBy(rm => rm.Order).ToArray();
          for (int i = 0; i < rms.Count(); i++)
          { 
            if (i > 0)
            {
              relayMembers += "   ";
            }
            relayMembers += (i+1).ToString() + ": " + rms[i].Competitor.Bib;
          }
        }

        // Relay entries show the team name with member bibs and no bib of their own.
        rawText = compName = entry.Competitor.Name + " (" + relayMembers + ")";
      }
      else
      {
        bib = entry.Competitor.Bib;

        var compName2 = entry.Competitor.NameSeperated;
        if (entry.Competitor.Club != null)
        {
          club = entry.Competitor.Club.Name;
        }
        // With no club the parentheses stay empty, as in "Doe, J ()".
        nameClub = compName2 + " (" + club + ")";
        rawText = "[" + bib + "] " + nameClub;
      }

      entryType = entry.Type == EntryType.WE ? " (" + "norririo.resources:ui:EntryType_WE".GetLocalizedValue<string>() + ")" : "";
      // A missing Round, Event or Class leaves that part blank, but the " - " between them is
      // always written.
      eventInfo = entry.Round?.Event?.NameWithInfo + " - " + entry.Class?.Short + entryType;

      // A single entry reads, for example, "[12] Doe, J (Club)   -   100m - M   -   EV: 11.20".
      string result = rawText + subSeperator + eventInfo + subSeperator + entryvalue;

      return result;
    }

    private string GetCompetitorInfo(Competitor comp)
    {
      if (comp == null)
      {
        return "";
      }
      string bib = "";
      string club = "";
      string nameClub = "";
      string result = "";

      // Relays are shown as name and club without a bib, while single competitors get the bib in
      // brackets first.
      if (comp.Type == CompetitorType.Relay)
      {
        string rawName = comp.Name;
        if (comp.Club != null)
        {
          club = comp.Club.Name;
        }
        nameClub = rawName + " (" + club + ")";

        result = nameClub;
      }
      else
      {
        bib = comp.Bib;

        var compName = comp.NameSeperated;
        if (comp.Club != null)
        {
          club = comp.Club.Name;
        }
        nameClub = compName + " (" + club + ")";
        result = "[" + bib + "] " + nameClub;
      }

      return result;
    }
  }
}
