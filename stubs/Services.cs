// Stand-ins for the device and service SDKs (device features, ads, billing, screen recording,
// analytics). Nothing leaves the machine: each call is printed and kept through Host.Record, and
// the services that answer give the answer of a device with no such service: billing answers
// unpaid, the more-games ad service answers failure. Written from the game's calls.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal static class ServiceCalls
{
	public static void Record(string call, params object[] args)
	{
		Host.Record(call + "(" + string.Join(", ", args) + ")");
	}

	// Key=value pairs of an event's or a recording's data, for the record.
	public static string Pairs(IDictionary<string, object> data)
	{
		List<string> pairs = new List<string>();
		if (data != null)
		{
			foreach (KeyValuePair<string, object> pair in data)
			{
				pairs.Add(pair.Key + "=" + pair.Value);
			}
		}
		return "{" + string.Join(", ", pairs) + "}";
	}
}

public static class EtceteraAndroid
{
	public static void openReviewPageInPlayStore(bool onAmazon)
	{
		ServiceCalls.Record("EtceteraAndroid.openReviewPageInPlayStore", onAmazon);
	}

	public static void showEmailComposer(string to, string subject, string body, bool isHTML)
	{
		ServiceCalls.Record("EtceteraAndroid.showEmailComposer", to, subject, body, isHTML);
	}

	public static void shareWithNativeShareIntent(string text, string subject, string chooserTitle, string path)
	{
		ServiceCalls.Record("EtceteraAndroid.shareWithNativeShareIntent", text, subject, chooserTitle, path);
	}

	public static void cancelNotification(int requestCode)
	{
		ServiceCalls.Record("EtceteraAndroid.cancelNotification", requestCode);
	}

	public static void scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode)
	{
		ServiceCalls.Record("EtceteraAndroid.scheduleNotification", secondsFromNow, title, subtitle, tickerText, extraData, requestCode);
	}
}

// Screen recording: always ready; Record and Stop drive IsRecording.
public class EveryPlayController : MonoBehaviour
{
	public static EveryPlayController Manager;
	private static bool recording;

	private void Awake()
	{
		Manager = this;
	}

	public bool IsReady()
	{
		return true;
	}

	public bool IsRecording()
	{
		return recording;
	}

	public void Record()
	{
		recording = true;
		ServiceCalls.Record("EveryPlayController.Record");
	}

	public void Stop()
	{
		recording = false;
		ServiceCalls.Record("EveryPlayController.Stop");
	}

	public void Show()
	{
		ServiceCalls.Record("EveryPlayController.Show");
	}

	public void SetMetadata(Dictionary<string, object> metadata)
	{
		ServiceCalls.Record("EveryPlayController.SetMetadata", ServiceCalls.Pairs(metadata));
	}
}

public class AdMobController : MonoBehaviour
{
	public static void PrepareNewAd()
	{
		ServiceCalls.Record("AdMobController.PrepareNewAd");
	}
}

// Billing. Exists without a scene. Every purchase answers Answer, which stays "FAILED" (unpaid)
// unless a test sets it.
public class UnibillController
{
	internal static string Answer = "FAILED";
	private static UnibillController me;

	public static UnibillController Me
	{
		get
		{
			if (me == null)
			{
				me = new UnibillController();
			}
			return me;
		}
	}

	public void InitiatePurchase(int item, GameObject callbackObject, string callbackMethod)
	{
		ServiceCalls.Record("UnibillController.InitiatePurchase", item, callbackObject != null ? callbackObject.name : "null", callbackMethod);
		if (callbackObject != null)
		{
			callbackObject.SendMessage(callbackMethod, new ArrayList { Answer, item });
		}
	}
}

// The more-games ad service: with no ad service here, every request answers "Failed" to the
// listener's callback object.
public class UpsightController : MonoBehaviour
{
	public static UpsightController Manager;

	private void Awake()
	{
		Manager = this;
	}

	public void ShowMoreGames()
	{
		ServiceCalls.Record("UpsightController.ShowMoreGames");
		AnswerFailed();
	}

	public void ShowAppLaunch()
	{
		ServiceCalls.Record("UpsightController.ShowAppLaunch");
		AnswerFailed();
	}

	private void AnswerFailed()
	{
		UpsightEventListener listener = UpsightEventListener.Manager;
		if (listener != null && listener.CallbackObject != null)
		{
			listener.CallbackObject.SendMessage("UpsightEventHandler", new string[] { "Failed" });
		}
	}
}

public class UpsightEventListener : MonoBehaviour
{
	public static UpsightEventListener Manager;
	public GameObject CallbackObject;

	private void Awake()
	{
		Manager = this;
	}

	public void SetupCallbackObject(GameObject callbackObject)
	{
		CallbackObject = callbackObject;
		ServiceCalls.Record("UpsightEventListener.SetupCallbackObject", callbackObject != null ? callbackObject.name : "null");
	}
}

public class UnityAnalyticsIntegration : MonoBehaviour
{
	public static UnityAnalyticsIntegration Manager;

	private void Awake()
	{
		Manager = this;
	}
}

namespace UnityEngine.Cloud.Analytics
{
	public static class UnityAnalytics
	{
		public static void CustomEvent(string name, IDictionary<string, object> data)
		{
			ServiceCalls.Record("UnityAnalytics.CustomEvent", name, ServiceCalls.Pairs(data));
		}
	}
}
