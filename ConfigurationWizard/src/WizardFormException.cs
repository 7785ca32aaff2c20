namespace ConfigurationWizard
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>

    /// Summary description for WizardFormException.

	/// </summary>

    [Serializable]
    public class WizardFormException : System.Exception
    {
        /// <summary>

        /// Creates a new WizardFormException.

        /// </summary>
        public WizardFormException()
        { }

        /// <summary>

        /// Creates a new WizardFormException.

        /// </summary>

        /// <param name="message">The message string.</param>
        public WizardFormException(string message) 
            : base(message)
        {

        }

        /// <summary>

        /// Creates a new WizardFormException.

        /// </summary>

        /// <param name="message">The message string.</param>

        /// <param name="inner">The inner exception.</param>
        public WizardFormException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>

        /// Creates a new WizardFormException.

        /// </summary>

        /// <param name="info">

        /// The SerializationInfo that holds the serialized object data about the

        /// exception being thrown.

        /// </param>

        /// <param name="context">

        /// The StreamingContext that contains contextual information about the

        /// source or destination.

        /// </param>
        protected WizardFormException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

    }
}
