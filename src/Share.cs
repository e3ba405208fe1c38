using UnityEngine;
using System.Collections;
using System.IO;

public class Share : MonoBehaviour
{
    public static Share inst;
    // Use this for initialization

    void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// Sends the text through an ACTION_SEND chooser, declared as plain text.
    /// </summary>
    IEnumerator ShareAndroidText(string text)    // "text" is a string with the text you want to share
    {
        // wait until the frame has finished rendering before sharing
        yield return new WaitForEndOfFrame();

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        // Set up the intent for sharing via other Apps.
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        // You can add some text maybe a link etc that you want to pass to the share intent...
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);
        // Get the current activity so we can call the sharing dialog with startActivity()
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        // Call the sharing activity.
        currentActivity.Call("startActivity", intentObject);
    }

    IEnumerator SaveAndShare(string text,Texture2D texture,string filename)
    {
        yield return new WaitForEndOfFrame();

        // Encode our render into a png.
        byte[] bytes = texture.EncodeToPNG();
        // The path of our temporary png file we are saving.
        string path = Application.persistentDataPath + @"/" + filename + ".png";
        // Save the texture as a temporary file in storage.
        File.WriteAllBytes(path, bytes);

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        // Set up the intent for sharing via other Apps.
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));        // include the intent file type data
        intentObject.Call<AndroidJavaObject>("setType", "image/*");
        // You can add some text maybe a link, hashtag etc that you want to pass to the share intent...
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);

        // Create the file uri link for our intent so we can attach our saved file.
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

        AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", path);
        // The Uri is built straight from the file path, so the receiving app needs to be able to
        // read that path.
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);

        bool fileExist = fileObject.Call<bool>("exists");
        Debug.Log("File exist : " + fileExist);
        // When the file is missing, only the text is shared and the stream extra is left out, so
        // the chooser still opens.
        if (fileExist)
        {
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        }

        // Get the current activity so we can call the sharing dialog with startActivity()
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        // Call the sharing activity.
        currentActivity.Call("startActivity", intentObject);
    }

    /// <summary>
    /// The path must point to an existing file; otherwise only the text goes through with an audio
    /// type.
    /// </summary>
    IEnumerator ShareTextAudio(string text,string path)
    {
        yield return new WaitForEndOfFrame();

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        // Set up the intent for sharing via other Apps.
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));        // include the intent file type data
        intentObject.Call<AndroidJavaObject>("setType", "audio/*");
        // You can add some text maybe a link, hashtag etc that you want to pass to the share intent...
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);

        // Create the file uri link for our intent so we can attach our saved file.
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

        AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", path);
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);

        bool fileExist = fileObject.Call<bool>("exists");
        Debug.Log("File exist : " + fileExist);
        if (fileExist)
        {
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        }

        // Get the current activity so we can call the sharing dialog with startActivity()
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        // Call the sharing activity.
        currentActivity.Call("startActivity", intentObject);
    }

    public void OnShareSimpleText(string text) //called from the button for simple text
    {
        // The editor has no Android activity, so it only logs.
        if (Application.isEditor)
        {
            Debug.Log("Share text");
        }
        else
        {
            StartCoroutine(ShareAndroidText(text));
        }
    }

    /// <summary>
    /// The texture must be readable or EncodeToPNG fails inside the coroutine.
    /// </summary>
    public void OnShareTextWithImage(string text,Texture2D texture,string filename)
    {
        if (Application.isEditor)
        {
            Debug.Log("Share with image");
        }
        else
        {
            StartCoroutine(SaveAndShare(text, texture, filename));
        }
    }
    
    public void OnShareTextWithAudio(string text,string path)
    {
        if (Application.isEditor)
        {
            Debug.Log("Share with audio");
        }
        else
        {
            StartCoroutine(ShareTextAudio(text, path));
        }
    }
}
