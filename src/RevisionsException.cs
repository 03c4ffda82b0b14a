/*
 * Exception type that ProcessCompare and RevisionManager wrap failures in before handing them to
 * the exception manager.
 */
using System;
using BelveNex.Utilities.v11;


namespace BelveNex.Revisions
{
    public class RevisionsException : Exception
    {
        /// <summary>
        /// Message used by the parameterless constructor.
        /// </summary>
        protected static string m_SourceName = "BelveNex.Revisions exception";
        public RevisionsException()
            : base(m_SourceName)
        {

        }

        public RevisionsException(string message)
            : base(message)
        {

        }

        public RevisionsException(string message, Exception inner)
            : base(message, inner)
        {

        }
    }

}
