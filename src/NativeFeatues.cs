/*
 * Wraps static calls into an Android Java plugin class for toasts, an alert dialog, a share sheet,
 * the camera and notifications. The first instance to wake becomes inst and survives scene loads,
 * and it hands the current Unity activity to the plugin through SetContext; later duplicates
 * destroy themselves. Each public method does nothing while the Java class is unset, as it is
 * before that first Awake has run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NativeFeatues : MonoBehaviour
{
    public static NativeFeatues inst;

    // Native Component
    static AndroidJavaClass nativeJavaClass = null;

    void Awake()
    {
        if (inst == null)
        {
            inst = this;
            DontDestroyOnLoad(gameObject);           

            nativeJavaClass = new AndroidJavaClass("ozgurgorgulu.unitydeviceinfoplugin.Native");
            // SetContext is given the activity read from UnityPlayer's static currentActivity
            // field.
            AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
            nativeJavaClass.CallStatic("SetContext", activity);
        }
        else
        {
            Destroy(gameObject);
        }

        
    }

    public void ShowShortToast(string mes)
    {
        if (nativeJavaClass != null)
        {
            nativeJavaClass.CallStatic("ShowToast", mes, false);
        }
    }

    public void ShowLongToast(string mes)
    {
        if (nativeJavaClass != null)
        {
            nativeJavaClass.CallStatic("ShowToast", mes, true);
        }
    }

    public void ShowAlertDialog()
    {
        if (nativeJavaClass != null)
        {
            nativeJavaClass.CallStatic("ShowAlertDialog", "This is alert dialog title.", "Sample message", "Dismiss", true);
        }
    }

    public void Share()
    {
        if (nativeJavaClass != null)
        {
            nativeJavaClass.CallStatic("Share", "This is shared text.", "Example share intent");
        }
    }

    public void OpenCamera()
    {
        if (nativeJavaClass != null)
        {
            nativeJavaClass.CallStatic("OpenCamera");
        }
    }

    public void SendNotification()
    {
        if (nativeJavaClass != null)
        {
            nativeJavaClass.CallStatic("SendNotification", "Notification title", "Notification content");
        }
    }
}
