/*
 * Represents a team's entry in a competition, stored in the TeamEntries table. It groups
 * competitors under a team name and club, holds a list of JokerDisciplines events, and can link to
 * an Entry as MultiEntry.
 */
using System; using System.Collections.Generic; using System.ComponentModel.DataAnnotations.Schema; using System.Linq; using System.Text; using System.Threading.Tasks; using System.Xml.Serialization; using norririo.resources; 
namespace norririo.competition { [Serializable] [Table("TeamEntries")] public class TeamEntry : EntityBase { private Club _club; private Entry _multiEntry; private string _teamname;
 /// <summary>
 /// Both lists start empty, so a new entry can be filled without null checks, though the public
 /// setters can still replace them or set them to null.
 /// </summary>
 public TeamEntry() { this.Competitors = new ObservableList<Competitor>(); this.JokerDisciplines = new ObservableList<Event>(); } 
 /// <summary>
 /// Teamname and MultiEntry only read and write their backing fields and do no validation.
 /// </summary>
 public int Id { get; set; } public Competition Competition { get; set; } public ObservableList<Competitor> Competitors { get; set; } public string Teamname { get { return _teamname; } set { _teamname = value; } } public ObservableList<Event> JokerDisciplines { get; set; } public Entry MultiEntry { get { return _multiEntry; } set { _multiEntry = value; } }
 public Club Club { get { return _club; } set { _club = value; } }
 } }
