/*
 * Opens the Android share sheet through a static Java helper class. On Android, Start attaches the
 * current thread to the JVM and keeps a handle to the UnityPlayer class. Both share methods read
 * that class's static currentActivity and pass it to the helper, so they need Start to have run
 * first. Off Android, every method logs and returns without touching Java.
 */
using UnityEngine;

public class OpenShareDialogJNI : MonoBehaviour
{
    /// <summary>
    /// Stays null off Android, and on Android until Start has run.
    /// </summary>
    AndroidJavaClass myApp;

    // Use this for initialization
    void Start()
    {
        if (Application.platform != RuntimePlatform.Android) {
            Debug.Log("OpenShareDialogJNI START Called, but we're not on android, so returning");
            return;
        }

            // Attach current thread with jvm, otherwise AndroidJavaClass will throw "AttachCurrentThread must be called first." exception
            if (AndroidJNI.AttachCurrentThread() < 0)
            {
                // A negative result is only logged; Start still goes on to create the class
                // handle.
                Debug.Log("Unable to attach to thread");
            }

            myApp = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    }

    public void DoShare() {
        if (Application.platform != RuntimePlatform.Android) {
            Debug.Log("OpenShareDialogJNI DoShare Called, but we're not on android, so returning");
            return;
        }

        Debug.Log("OpenShareDialogJNI DoShare Called, and we are ANDROID - GO!");
        Debug.Log("OpenShareDialogJNI: Using myApp" + myApp);
        // The using blocks release the Java references when the call returns; the float result is
        // discarded.
        using (AndroidJavaObject obj_Activity = myApp.GetStatic<AndroidJavaObject>("currentActivity")) {
            Debug.Log("OpenShareDialogJNI: Using obj_Activity" + obj_Activity);
            using (AndroidJavaClass obj_class = new AndroidJavaClass("com.peltaro.mrfrog.OpenShareDialog")) {
                Debug.Log("OpenShareDialogJNI: Using OpenShareDialog" + obj_class);
                Debug.Log("OpenShareDialogJNI: Attempting to call openShare");
                obj_class.CallStatic<float>("openShare", obj_Activity);
            }
        }
    }

    public void DoShareMessage(string _subject, string _extra) {
        if (Application.platform != RuntimePlatform.Android) {
            Debug.Log("OpenShareDialogJNI DoShare Called, but we're not on android, so returning");
            return;
        }

        Debug.Log("OpenShareDialogJNI DoShare Called, and we are ANDROID - GO!");
        Debug.Log("OpenShareDialogJNI: Using myApp" + myApp);
        using (AndroidJavaObject obj_Activity = myApp.GetStatic<AndroidJavaObject>("currentActivity")) {
            Debug.Log("OpenShareDialogJNI: Using obj_Activity" + obj_Activity);
            using (AndroidJavaClass obj_class = new AndroidJavaClass("com.peltaro.mrfrog.OpenShareDialog")) {
                Debug.Log("OpenShareDialogJNI: Using OpenShareDialog" + obj_class);
                Debug.Log("OpenShareDialogJNI: Attempting to call openShare");
                // Both strings are wrapped as java.lang.String objects, passed with the activity,
                // and released after the call.
                using (AndroidJavaObject subject = new AndroidJavaObject("java.lang.String", _subject))
                using (AndroidJavaObject extra = new AndroidJavaObject("java.lang.String", _extra))
                obj_class.CallStatic<float>("openShareMessage", obj_Activity, subject, extra);
            }
        }
    }
}
