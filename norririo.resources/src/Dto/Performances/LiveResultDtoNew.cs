/*
 * Defines the JSON shapes for competitions, results, relay members and result groups, written with
 * Newtonsoft.Json. Most members carry NullValueHandling.Ignore, so null values are left out of the
 * output. NameSeparated and dtFormated are computed on read, and JsonIgnore and NotMapped keep
 * them out of both JSON and the database mapping. ResultGroupDto bundles ResultDto entries under a
 * shared class and event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.resources.Dto.Performances {
	
  /// <summary>
  /// guid and id have no NullValueHandling attribute. As non-nullable value types they are always
  /// written anyway.
  /// </summary>
  public class CompetitionDto {
    public Guid guid { get; set; }
    public int id { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string name { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public CompetitionEnvironment environ { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? start { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? end { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string town { get; set; }
  }

  public class RelayMemberDto {
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string firstname { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string lastname { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string complv { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string compcode { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string lapid { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int? order { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public decimal? pts { get; set; }
    
    /// <summary>
    /// Builds "lastname, firstname". With no firstname it returns only the lastname, and with
    /// neither name it returns "". For example, firstname "A" and lastname "B" give "B, A". A
    /// firstname with a null lastname gives ", A".
    /// </summary>
    [JsonIgnore]
    [NotMapped]
    public string NameSeparated {
      get {
        if (String.IsNullOrEmpty(firstname)) {
          if (String.IsNullOrEmpty(lastname)) {
            return "";
          }
          return lastname;
        }
        return lastname + ", " + firstname;
      }
    }
  }
  public class ResultDto {
    /// <summary>
    /// On non-nullable members such as guid, id, bestvalue, validvalue and sig, Ignore never drops
    /// anything, because they cannot be null. They are always written, using default values when
    /// unset.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public Guid guid { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int id { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string cls { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string ev_n { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string ev_i { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public decimal bestvalue { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public decimal? bestwind { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public decimal validvalue { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public decimal? validwind { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public decimal? pts { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string firstname { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string lastname { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public Guid? compid { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string clubname { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public Guid? clubid { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string loc { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string noc { get; set; }
    /// <summary>
    /// childs, members and parents are not initialized here. They stay null and are left out of the
    /// JSON unless assigned.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public List<Guid> childs { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public List<RelayMemberDto> members { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public List<Guid> parents { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? dt { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public decimal? weihei { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public EntryState state { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int? yob { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string code { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string clubcode { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string clubregion { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public Gender? gender { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public bool sig { get; set; }
    /// <summary>
    /// ToShortDateString uses the current thread culture, so the text depends on locale. A null dt
    /// gives "".
    /// </summary>
    [JsonIgnore]
    [NotMapped]
    public string dtFormated {
      get {
        if (dt != null)
          return dt.Value.ToShortDateString();
        return "";
      }
    }
    /// <summary>
    /// Uses the same rule as RelayMemberDto.NameSeparated. Change both together to keep display
    /// names consistent.
    /// </summary>
    [JsonIgnore]
    [NotMapped]
    public string NameSeparated {
      get {
        if (String.IsNullOrEmpty(firstname)) {
          if (String.IsNullOrEmpty(lastname)) {
            return "";
          }
          return lastname;
        }
        return lastname + ", " + firstname;
      }
    }
  }
  
  

  public class ResultGroupDto {
    public ResultGroupDto() {
      // res starts empty, so results can be added without a null check.
      res = new List<ResultDto>();
    }
    /// <summary>
    /// res has no Ignore attribute, so if it is set to null, Newtonsoft's default writes it as
    /// null.
    /// </summary>
    public List<ResultDto> res { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string cls { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string ev_n { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string ev_i { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public PerformanceType rest { get; set; }
  }
}
