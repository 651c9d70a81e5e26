using System.Net;



namespace norririo.competition.ExternalInterfaces.DradeZa

{
    /// <summary>
    /// Outcome of one document upload; IsSuccess is stored separately and is not derived from
    /// StatusCode, so both must be set by the caller.
    /// </summary>
    public class UploadLog

    {

        #region Properties

        /// <summary>

        /// Content send by Server

        /// </summary>

        public string ServerResponse { set; get; }



        /// <summary>

        /// used to uniquely identify type of document

        /// </summary>

        public string DocumentType { get; set; }



        /// <summary>

        /// used to uniquely identify target document

        /// </summary>

        public string DocumentKey { get; set; }



        /// <summary>

        /// used to uniquely identifie target competition

        /// </summary>

        public string CompetitionCode { set; get; }



        /// <summary>

        /// HTTP Response Status Code

        /// </summary>

        public HttpStatusCode StatusCode { set; get; }



        /// <summary>

        /// indication whether the upload was successfull or not

        /// </summary>

        public bool IsSuccess { set; get; }

        #endregion

    }

}
