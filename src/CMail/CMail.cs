using System;
using System.Collections;
using Microsoft.WindowsMobile.PocketOutlook;

namespace CMail
{
    class Program
    {
        static void Main(string[] args)
        {
            // Constructing the Parser reads the arguments and sends the message; nothing more is
            // done with the object.
            Parser parser = new Parser(args);
          
       
            
        }
    }


    /// <summary>
    /// Reads "-switch value" pairs from the command line and sends an SMS or MMS from them.
    /// </summary>
    class Parser
    {
        string[] args; // Stores the main Args
        string recipient; // Stores the Recipient
        string body; // Stores the content body
        string mode; // Mode of SMS/MMS message
        ArrayList attachments; // Attachments list
        string eAccount; // eMail Account to Send From

        
        // Main Constructor
        public Parser(string[] a)
        {
            args = a; // Store Args Passed In
            attachments = new ArrayList(); // Make attachment list
            // getData fails only when there are no arguments at all, so unrecognised switches
            // still reach doAction.
            if (getData()) // Attempt to get all of the raw data
            {
                doAction(); // If data was present and obtained, take further actions
            }
            else // Otherwise...
            {
                // Printed only for an empty argument list, since getData returns false in no other
                // case.
                Console.WriteLine("Failed to Obtain Data from Parameters, or no parameters present!"); // Wrong Parameters, no params
            }
        }

        // Method to Read Raw Parameter Data.
        public bool getData()
        {
            if (args.Length == 0) // Check to ensure there are arguments
            {
                return false; // If TRUE, no arguments, cancel
            }
            // Every position is tried as a switch, values included, so "-body -rec 555" sets body
            // to "-rec" and then recipient to "555". A repeated switch keeps its last value,
            // except -att, which collects each one in order.
            for (int i = 0; i < args.Length; i++) // For Every Argument
            {
                if (i + 1 >= args.Length) // No value can follow the last argument
                {
                    break;
                }
                switch (args[i])
                {
                    case "-rec": // Program Specific - Stored On The Left
                        recipient = args[i + 1]; // Program Specific - Stored on right, so capture the right
                        break;
                    case "-body": // Program Specific - Stored On Left
                        body = args[i + 1]; // Program Specific - Stored on right, so capture the right
                        break;
                    case "-mode": // Program Specific - Stored On Left
                        mode = args[i + 1]; // Program Specific - Stored on right, so capture the right
                        break;
                    case "-att": // Program Specific - Stored On Left
                        attachments.Add(args[i + 1]); // Program Specific - Stored on right, so capture the right
                        break;
                    case "-email": // Program Specific - Stored On Left - OPTIONAL PARAM
                        eAccount = args[i + 1];
                        break;
                     default:
                        break; // Skip the unknown!
                }
            }
            return true;
        }

        // Function to Determine Course of Action
        public void doAction()
        {
            // Detect which mode, then just "put down" the right method to detect the right parameters

            switch (mode)
            {
                // Mode is matched case-sensitively: "s" or "m" falls to the default branch.
                case "S": // Send a SMS only

                   if (body == null) // If body is assigned, leave it, otherwise make it an empty string..This is for in case the user doesn't send a "-body" switch with a -rec parameter, this will send a blank message.
                    {
                        body = "";
                    }

                   if (recipient != null) // Detect the receipient
                   {
                       SmsMessage sms = new SmsMessage(recipient, body); // If a recipient is entered, send the whole kaboodle.
                       sms.Send();
                   }
                   else // Otherwise error out.
                   {
                       Console.WriteLine("Error...No Recipient...Exiting");
                       return;
                    }

                   break;

                case "M": // Send a MMS Only
                    if (body == null) // Blank message when no "-body" switch was sent, as for SMS
                    {
                        body = "";
                    }

                    if (recipient != null) // Detect the receipient
                    {
                        EmailMessage mms = new EmailMessage(); // MMS goes out as a message through a messaging account
                        mms.To.Add(new Recipient(recipient));
                        mms.BodyText = body;
                        foreach (string att in attachments) // Attach every "-att" file
                        {
                            mms.Attachments.Add(new Attachment(att));
                        }
                        mms.Send(eAccount ?? "MMS"); // Account from "-email", otherwise the phone's MMS account
                    }
                    else // Otherwise error out.
                    {
                        Console.WriteLine("Error...No Recipient...Exiting");
                        return;
                    }

                    break;
                    

                default: // For devices just sending straight SMS messages through Cingular or other providers - can't really detect which provider it's for up to this point
                    // Reached when -mode is missing, since a null string takes default, or is
                    // neither S nor M. Recipient and body are passed as parsed, with no defaulting
                    // or check.
                    SmsMessage defaultMsg = new SmsMessage(recipient, body);
                    defaultMsg.Send();
                    break;
            }
        }
    }
}
