/*
 * Captures the current screen as a PNG and hands the bytes, a file name and a message to a Java
 * share method through the Android bridge.
 */
using System.Collections;
using UnityEngine;


namespace DG
{
    public class Share
    {
        public static IEnumerator ScreenshotAndShare(string imageName, string message)
        {
            // Waiting for the end of the frame lets ReadPixels read the fully rendered frame; this
            // method must therefore run as a coroutine.
            yield return new WaitForEndOfFrame();

            Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
            screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            screenTexture.Apply();

            byte[] dataToSave = screenTexture.EncodeToPNG();
            Object.Destroy(screenTexture);

            ShareImageRaw(dataToSave, imageName + ".png", message);
        }

        public static void ShareImageRaw(byte[] data, string imageName, string message)
        {
            using (AndroidJavaClass obj = new AndroidJavaClass("com.demiumgames.sharemodule.ShareFragment"))
            {
                obj.CallStatic("ShareImage", data, imageName, message);
            }
        }
    }
}
