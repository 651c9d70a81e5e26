using norririo.resources;

namespace norririo.competition.NetworkJsonCompetition
{
    /// <summary>
    /// Flat transfer form of an AlternativeEvaluationValue, linked to its parent evaluation by ID.
    /// </summary>
    public class NetworkJsonAlternativeEvaluationValue : NetworkJsonEntity
    {
        public NetworkJsonAlternativeEvaluationValue()
        {

        }       
        /// <summary>
        /// Konstruktor NetworkJsonAlternativeEvaluationValue
        /// Sets the properties of the AlternativeEvaluationValue. 
        /// </summary>
        /// <param name="aev"></param>
        public NetworkJsonAlternativeEvaluationValue(AlternativeEvaluationValue aev) : base(aev)
        {
            if (aev.AlternativeEvaluation != null)
                this.AlternativeEvaluationID = aev.AlternativeEvaluation.ObjId;
            this.Value = aev.Value;
        }

        /// <summary>
        /// The GUID of the AlternativeEvaluation this AlternativeEvaluationValue belongs to
        /// </summary>
        public System.Guid? AlternativeEvaluationID { get; set; }

        /// <summary>
        /// The value of the AlternativeEvaluationValue
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Retreive an entity!
        /// </summary>
        /// <param name="serie"></param>
        /// <returns>The EntityBase subclass instance updated with all changes made in the NetworkXX object</returns>
        public override EntityBase getEntity(Serie serie)
        {
            // Fetches the cached value record by ObjID and updates it in place.
            AlternativeEvaluationValue a = GetAlternativeEvaluationValue(serie, this.ObjID);

            SetBaseData(a);

            // With no ID, the existing parent link is kept.
            if(AlternativeEvaluationID.HasValue)
                a.AlternativeEvaluation = GetAlternativeEvaluation(serie, AlternativeEvaluationID.Value);

            // Assigned unconditionally, so a null Value clears the stored string.
            a.Value = Value;

            a.UpdateNavigation();

            return a;
        }
    }
}
