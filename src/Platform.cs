/*
 * Static flags that classify the running player from Application.platform and
 * Application.isEditor; Web is the remainder, true whenever the platform is neither Android nor
 * iPhone and it is not the editor.
 */
using UnityEngine;

public class Platform
{
    public static bool Android
    {
        get
        {
            return Application.platform == RuntimePlatform.Android;
        }
    }

    public static bool IOS
    {
        get
        {
            return Application.platform == RuntimePlatform.IPhonePlayer;
        }
    }

    public static bool Mobile
    {
        get
        {
            return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
        }
    }

    public static bool Editor
    {
        get
        {
            return Application.isEditor;
        }
    }

    public static bool Web
    {
        get
        {
            return !Mobile && !Application.isEditor;
        }
    }
}
