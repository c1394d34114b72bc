/*
 * Connects Firebase Cloud Messaging to the game and keeps itself alive across scene loads. Awake
 * hooks the token and message events, stores the static instance and opens a handle to an Android
 * Java class. A new token is sent to a server along with the bundle id and device id in a
 * coroutine, and each topic in TOPICS is subscribed. A message with both a title and a body is
 * passed to the Java side to show, and any non-null message sets a static flag.
 */
using UnityEngine;
using System;
using Firebase.Messaging;
using System.Collections;

public class FCMBridge : MonoBehaviour
{
    static FCMBridge instance;
    static string []TOPICS = { "global" };
    /// <summary>
    /// This flag is set by the message handler and consumed by CheckNotificationReceivedFlag.
    /// </summary>
    static bool isNotificationReceived = false;
    AndroidJavaClass javaClass;

    void Awake()
    {
        Debug.Log("FCMBridge: Awaken");
        Register();
        instance = this;
        javaClass = new AndroidJavaClass("com.dalderio.fcmclient.FCMManager");
        DontDestroyOnLoad(this);
    }

    IEnumerator RegisterOnServer(string registrationId)
    {
        Debug.Log("FCMBridge: Register On Server");
        using (WWW www = new WWW(vg_interstitial.houseadslink + "/androidpush.php?savedevicecode=" + registrationId + "&bid=" + vg_interstitial.GBundleId + "&deviceid=" + SystemInfo.deviceUniqueIdentifier))
        {
            yield return www;
        }
    }

    void Register()
    {
        Debug.Log("FCMBridge: Registering Firebase callbacks !!!");
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.MessageReceived += OnMessageReceived;
    }

    void OnDestroy()
    {
        FirebaseMessaging.MessageReceived -= OnMessageReceived;
        FirebaseMessaging.TokenReceived -= OnTokenReceived;
    }

    static public bool CheckNotificationReceivedFlag()
    {
        // This is a read-and-clear check: it returns true only on the first call after one or more
        // messages, then false until another message arrives.
        bool ret = isNotificationReceived;
        if (isNotificationReceived)
            isNotificationReceived = false;
        return ret;
    }

    static void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        Debug.Log("Received FCM Token");
        // The static handler reaches the component through instance because a coroutine has to run
        // on a MonoBehaviour.
        instance.StartCoroutine(instance.RegisterOnServer(token.Token));
        foreach (string t in TOPICS)
            FirebaseMessaging.Subscribe(t);
    }

    static void OnMessageReceived(object sender, MessageReceivedEventArgs messageReceivedEvent)
    {
        Debug.Log("FCMBridge: Message callback received !!");
        FirebaseMessage message = messageReceivedEvent.Message;
        if (message != null)
        {
            FirebaseNotification notification = message.Notification;
            if (notification != null)
            {
                string title = notification.Title;
                string body = notification.Body;
                if (!string.IsNullOrEmpty(title) && !string.IsNullOrEmpty(body))
                    instance.javaClass.CallStatic("sendNotification", title, body);
            }
            // The flag is set even when the message has no notification or an empty title or body.
            isNotificationReceived = true;
        }
    }
}
