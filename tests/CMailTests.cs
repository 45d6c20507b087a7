/*
 * Runs CMail.exe under mono with command-line flags and compares its printed output with what the
 * messaging API's Send methods write. Each case therefore checks which kind of message was built,
 * with its recipient, body, attachments and account, or the error text printed when input is
 * missing.
 */
using System.IO;
using Xunit;

public class CMailTests
{
    static string CMail(string args) => Mono.Run(Path.Combine(Mono.Bin, "CMail.exe"), args);

    [Fact]
    public void ModeSSendsSms()
    {
        Assert.Equal("SMS to 5551234: Hello\n", CMail("-mode S -rec 5551234 -body Hello"));
    }

    [Fact]
    public void DefaultModeSendsSms()
    {
        Assert.Equal("SMS to 5550000: Hi there\n", CMail("-rec 5550000 -body \"Hi there\""));
    }

    [Fact]
    public void ModeMSendsMmsWithAttachmentsFromAccount()
    {
        Assert.Equal("Message from account Work to 5551234: See photo; attachments: photo.jpg, map.png\n",
            CMail("-mode M -rec 5551234 -body \"See photo\" -att photo.jpg -att map.png -email Work"));
        // Without -email, -body or -att, the account falls back to MMS and the body and attachment
        // list print empty.
        Assert.Equal("Message from account MMS to 5551234: ; attachments: \n", CMail("-mode M -rec 5551234"));
    }

    [Fact]
    public void MistakesAreReportedAndNothingSent()
    {
        Assert.Equal("Failed to Obtain Data from Parameters, or no parameters present!\n", CMail(""));
        Assert.Equal("Error...No Recipient...Exiting\n", CMail("-mode S -body x"));
        // Attachments alone do not make up for a missing -rec.
        Assert.Equal("Error...No Recipient...Exiting\n", CMail("-mode M -body x -att a.jpg"));
    }
}
