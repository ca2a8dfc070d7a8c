/*
 * Builds a feedback email and hands it to the platform as a mailto link. The subject and body are
 * URL-escaped first. The body is prefilled with a template and device and game details, and the
 * level shown is LastLevelUnlocked plus one.
 */
using UnityEngine;


public class EmailManager
{
    public void EmailUs()
    {
        string email = "feedback@studio.example";
        string subject = MyEscapeURL("Feedback/Suggestion");
        string body = MyEscapeURL("Hi! I have some feedback regarding Diagonal Hell: \n\n <ENTER FEEDBACK HERE> \n\n\nSincerely, <your name>.\n\nPlease, do not write below this line. Thank you for your help!\n________________________________________\nDevice: " + SystemInfo.deviceModel + "\nVersion: " + Application.version + "\nSO: " + SystemInfo.operatingSystem + "\nCPU: " + SystemInfo.processorType + " (" + SystemInfo.processorCount + " cores)\nRAM: " + SystemInfo.systemMemorySize + "MB\nScreen size: " + Screen.width + "x" + Screen.height + "\nLast level unlocked: " + (SessionData.LastLevelUnlocked + 1) + "\n________________________________________");

        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    private string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
}
