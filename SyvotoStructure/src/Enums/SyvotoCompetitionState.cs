namespace SyvotoStructure.Enums
{
    /// <summary>
    /// State of a event/discipline
    /// </summary>
    public enum SyvotoCompetitionState
    {
        /// <summary>
        /// State of competition is undefined
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// State of competition is created and not approved or canceled. This must be regarded as a forward secured state, if the invloved parties know that there will be changes to that event. The organization should let it like it is. Registrationsystems should keep creating entries.
        /// </summary>
        Created = 1,
        /// <summary>
        /// If state of competition is not ready to go, because the organization needs to [check/edit some data].
        /// </summary>
        CheckPending = 2,
        /// <summary>
        /// State of competition is approved by the organization and ready-to-go.
        /// </summary>
        Approved = 3,
        /// <summary>
        /// If state of competition is declined by the organization.
        /// This could happen if too less entries exists, missing officials or desired run or field capacity.
        /// </summary>
        Declined = 4,
        /// <summary>
        /// If state of competition is canceled by the organization.
        /// This could happen if too less entries exists, missing officials or desired run or field capacity.
        /// </summary>
        Canceled = 5

    }
}
