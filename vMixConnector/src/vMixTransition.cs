using System.Linq;
using BRARETEC;
namespace vMixConnector
{
    /// <summary>
    /// Represents vMix video transition
    /// </summary>
    public class vMixTransition : SimpleBindableBase
    {
        private string _name;
        /// <summary>
        /// Title of selected transition
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        private int _number;
        /// <summary>
        /// Selected transition index
        /// </summary>
        public int Number
        {
            get { return _number; }
            set { SetProperty(ref _number, value); }
        }

        /// <summary>
        /// Create instance with default values
        /// </summary>
        public vMixTransition()
        {
            // Assigning through the properties raises change notifications from inside the
            // constructor.
            Number = 0;
            Name = "UNDEFINED";
        }

        /// <summary>
        /// Parses XML document to produce an instance of this class
        /// </summary>
        /// <param name="transitionElement">Transition element of input XML document</param>
        public vMixTransition(System.Xml.Linq.XElement transitionElement)
        {
            // This constructor skips the defaults, so Number starts at 0 and Name starts at null
            // before Update runs.
            Update(transitionElement);
        }

        /// <summary>
        /// Updates transition state from XML document
        /// </summary>
        /// <param name="transitionElement">Transition element of input XML document</param>
        /// <returns>true if any property has been updated</returns>
        public bool Update(System.Xml.Linq.XElement transitionElement)
        {
            bool result = false;

            // The old value is captured before the assignment because Number is overwritten on the
            // next lines whatever the outcome.
            var oldValue = Number;
            // A missing or unparsable number attribute gives 0, and this parse uses the current
            // culture.
            int.TryParse(transitionElement.Attributes()
                .FirstOrDefault(a => a.Name.LocalName == "number")?.Value,
                    out int newNumber);
            Number = newNumber;
            if (oldValue != newNumber) { result = true; }

            string newName = "";

            var titleElement = transitionElement.Attributes()
                .FirstOrDefault(a => a.Name.LocalName == "title")?.Value;

            // A title that is empty or only whitespace falls back to a generated name; for
            // example, number 3 gives "3 - UNNAMED TRANSITION".
            if (!string.IsNullOrWhiteSpace(titleElement))
            {
                newName = titleElement;
            }
            else
            {
                newName = Number.ToString() + " - UNNAMED TRANSITION";
            }

            // Name is set only when it differs, so a repeated update with the same title reports
            // no change for the name.
            if (newName != Name)
            {
                Name = newName;
                result = true;
            }

            return result;
        }
    }
}
