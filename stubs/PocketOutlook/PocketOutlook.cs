// Stand-in for Windows Mobile's messaging API (Microsoft.WindowsMobile.PocketOutlook), which needs
// the phone: only the members CMail calls. Nothing is sent; each Send prints the message it was handed.
using System;
using System.Collections.Generic;

namespace Microsoft.WindowsMobile.PocketOutlook
{
    public class SmsMessage
    {
        string recipient, body;

        public SmsMessage(string recipient, string body)
        {
            this.recipient = recipient;
            this.body = body;
        }

        public void Send()
        {
            Console.WriteLine("SMS to " + recipient + ": " + body);
        }
    }

    public class Recipient
    {
        public string Address;

        public Recipient(string address)
        {
            Address = address;
        }
    }

    public class Attachment
    {
        public string FileName;

        public Attachment(string fileName)
        {
            FileName = fileName;
        }
    }

    public class EmailMessage
    {
        public List<Recipient> To = new List<Recipient>();
        public List<Attachment> Attachments = new List<Attachment>();
        public string BodyText;

        public void Send(string accountName)
        {
            Console.WriteLine("Message from account " + accountName + " to " + string.Join(", ", To.ConvertAll(r => r.Address))
                + ": " + BodyText + "; attachments: " + string.Join(", ", Attachments.ConvertAll(a => a.FileName)));
        }
    }
}
