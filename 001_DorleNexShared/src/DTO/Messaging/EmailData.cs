/*
 * Describes an outgoing email.
 */
using System.Collections.Generic;

namespace DorleNex.Shared.DTO.Messaging
{
	public class EmailData
	{
		/// <summary>
		/// All address lists and the attachment list start empty so callers can add to them
		/// directly. Subject and Body start null.
		/// </summary>
		public EmailData()
		{
			ToAddresses = new List<string>();
			CcAddresses = new List<string>();
			Attachments = new List<EmailAttachment>();
			BccAddresses = new List<string>();
		}

		public string Subject { get; set; }
		public List<string> ToAddresses { get; set; }
		public List<string> CcAddresses { get; set; }
		public List<string> BccAddresses { get; set; }		
		public string Body { get; set; }
        public List<EmailAttachment> Attachments { get; set; }
    }
}
