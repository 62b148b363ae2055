/*
 * Bridges Unity scripts to static methods of one Android Java activity through raw JNI calls.
 * Start runs inicalizePointers, which looks up the activity class and its static method IDs once
 * and caches them in static fields, guarded by isPluginInicialized. Each public static wrapper
 * follows the same path: it returns on non-Android platforms, initializes lazily if needed,
 * attaches the current thread, wraps its arguments as Java strings, calls a static void method,
 * then deletes those local references. The Java side answers with plain strings through
 * ProcessMessageFromJava. Update drives a countdown that throttles interstitial requests.
 */
using UnityEngine;
using System;

public class PluginMessageReciever : MonoBehaviour {
	/// <summary>
	/// Set once the JNI lookups have been attempted on an attached thread, so they are not
	/// repeated.
	/// </summary>
	private static bool isPluginInicialized = false;
	/// <summary>
	/// Seconds left before another interstitial may be requested; a value of zero or below means
	/// the next call may go through.
	/// </summary>
	private static float interstitialDelayTime = 0;
	/// <summary>
	/// Cooldown in seconds that each accepted interstitial request restarts.
	/// </summary>
	private static float interstitialMaxDelayTime = 120;
	/// <summary>
	/// The member name itself ("top" or "bottom") is what showBanner sends to Java.
	/// </summary>
	public enum BannerPosition {
		top,bottom
	}
	
	/// <summary>
	/// JNI handles cached by inicalizePointers; they stay IntPtr.Zero until it succeeds.
	/// </summary>
	private static IntPtr mainActivityClassID;
   	private static IntPtr openMoreGamesMethodID;
    private static IntPtr showInterstitialMethodID;
    private static IntPtr showBannerMethodID;
    private static IntPtr hideBannerMethodID;
    private static IntPtr exitQueryMethodID;
	private static IntPtr resetQueryMethodID;
    private static IntPtr showRateMethodID;
    private static IntPtr increaseRateSequenceMethodID;
    private static IntPtr callFlurryEventMethodID;
	
	
    /// <summary>
    /// Matches exact message strings. Both rate replies are forwarded with SendMessage to a
    /// "rateDialog" method on components of this same GameObject, with the message passed as the
    /// argument.
    /// </summary>
    public void ProcessMessageFromJava(string message)
	{
		if (message == "NeedExitProgram"){
			Application.Quit();
		}
		else if (message == "NeedResetStatistic"){
		}
		else if (message == "WebWindowClosed"){
		}
		else if (message == "RateOk"){
			gameObject.SendMessage("rateDialog", message);
			Debug.Log("Rate success");
		}
		else if (message == "RateCancel"){
			gameObject.SendMessage("rateDialog", message);
			Debug.Log("Rate canceled");
		}
		// Runs for every message, matched or not.
		Debug.Log("Message from java recieved: " + message);
	}
	
	/// <summary>
	/// On non-Android platforms this returns before setting the flag, so it is tried again on the
	/// next call. The flag is set before the lookups, so a failed FindClass or GetStaticMethodID is
	/// not retried. In the JNI signatures, "(Ljava/lang/String;)V" means one String argument and a
	/// void return.
	/// </summary>
	private static void inicalizePointers(){
		if (isPluginInicialized)
			return;
		Debug.Log("Pointers to classes inicialized");
		if (Application.platform != RuntimePlatform.Android)
			return;
		// Zero is the JNI success code. The lookups run only on a thread that attached
		// successfully.
		if (AndroidJNI.AttachCurrentThread() == 0){
			isPluginInicialized = true;
			mainActivityClassID = AndroidJNI.FindClass("com.dortador.webplugin.MainActivity");
			openMoreGamesMethodID = AndroidJNI.GetStaticMethodID(mainActivityClassID,"openMoreGamesWindow","(Ljava/lang/String;)V");
			showBannerMethodID = AndroidJNI.GetStaticMethodID(mainActivityClassID,"showBanner","(Ljava/lang/String;Ljava/lang/String;)V");
			hideBannerMethodID = AndroidJNI.GetStaticMethodID(mainActivityClassID,"hideBanner","(Ljava/lang/String;)V");
			showInterstitialMethodID = AndroidJNI.GetStaticMethodID(mainActivityClassID,"showInterstitial","(Ljava/lang/String;)V");
			exitQueryMethodID = AndroidJNI.GetStaticMethodID(mainActivityClassID,"showExitQuery","(Ljava/lang/String;)V");
			resetQueryMethodID = AndroidJNI.GetStaticMethodID(mainActivityClassID,"promptForStatisticReset","(Ljava/lang/String;)V");
			showRateMethodID = AndroidJNI.GetStaticMethodID(mainActivityClassID,"showRateQuery","(Ljava/lang/String;)V");
			increaseRateSequenceMethodID = AndroidJNI.GetStaticMethodID(mainActivityClassID,"increaseRateStatistic","(Ljava/lang/String;)V");
			callFlurryEventMethodID = AndroidJNI.GetStaticMethodID(mainActivityClassID,"callFlurryEvent","(Ljava/lang/String;)V");
		}
	}
	
	/// <summary>
	/// This is the shared wrapper pattern. A failed attach skips the call without reporting it.
	/// </summary>
	public static void logEventInFlurry(string eventName){
		Debug.Log("Try log flurry event");
		if (Application.platform != RuntimePlatform.Android)
			return;
		if (!isPluginInicialized)
			inicalizePointers();
		if (AndroidJNI.AttachCurrentThread() == 0){
			jvalue[] methodParams = new jvalue[1];
			methodParams[0] = new jvalue();
			// NewStringUTF creates a JNI local reference. It is deleted straight after the call,
			// so repeated calls from the attached Unity thread do not pile up local references.
			methodParams[0].l = AndroidJNI.NewStringUTF(eventName);
			AndroidJNI.CallStaticVoidMethod(mainActivityClassID,callFlurryEventMethodID,methodParams);
			AndroidJNI.DeleteLocalRef(methodParams[0].l);
		}
	}
	
	public static void askUserAboutRateGame(){
		Debug.Log("Try show rate dialog");
		if (Application.platform != RuntimePlatform.Android)
			return;
		if (!isPluginInicialized)
			inicalizePointers();
		if (AndroidJNI.AttachCurrentThread() == 0){
			jvalue[] methodParams = new jvalue[1];
			methodParams[0] = new jvalue();
			// Sends the enum name, such as "English", not the short tag from
			// InternalPlugin.GetLanguage.
			methodParams[0].l = AndroidJNI.NewStringUTF(Application.systemLanguage.ToString());
			AndroidJNI.CallStaticVoidMethod(mainActivityClassID,showRateMethodID,methodParams);
			AndroidJNI.DeleteLocalRef(methodParams[0].l);
		}
	}
	
	public static void userPressOkInRateDialog(){
		Debug.Log("Try increase rate secuence");
		if (Application.platform != RuntimePlatform.Android)
			return;
		if (!isPluginInicialized)
			inicalizePointers();
		if (AndroidJNI.AttachCurrentThread() == 0){
			jvalue[] methodParams = new jvalue[1];
			methodParams[0] = new jvalue();
			// The Java method takes one String, so an empty one is passed.
			methodParams[0].l = AndroidJNI.NewStringUTF(string.Empty);
			AndroidJNI.CallStaticVoidMethod(mainActivityClassID,increaseRateSequenceMethodID,methodParams);
			AndroidJNI.DeleteLocalRef(methodParams[0].l);
		}
	}
	
	public static void askUserAboutExit(){
		Debug.Log("Try show exit dialog");
		if (Application.platform != RuntimePlatform.Android)
			return;
		if (!isPluginInicialized)
			inicalizePointers();
		if (AndroidJNI.AttachCurrentThread() == 0){
			jvalue[] methodParams = new jvalue[1];
			methodParams[0] = new jvalue();
			methodParams[0].l = AndroidJNI.NewStringUTF(Application.systemLanguage.ToString());
			AndroidJNI.CallStaticVoidMethod(mainActivityClassID,exitQueryMethodID,methodParams);
			AndroidJNI.DeleteLocalRef(methodParams[0].l);
		}
	}
	
	public static void askUserAboutResetStatistic(){
		Debug.Log("Try show reset statistic dialog");
		if (Application.platform != RuntimePlatform.Android)
			return;
		if (!isPluginInicialized)
			inicalizePointers();
		if (AndroidJNI.AttachCurrentThread() == 0){
			jvalue[] methodParams = new jvalue[1];
			methodParams[0] = new jvalue();
			methodParams[0].l = AndroidJNI.NewStringUTF(Application.systemLanguage.ToString());
			AndroidJNI.CallStaticVoidMethod(mainActivityClassID,resetQueryMethodID,methodParams);
			AndroidJNI.DeleteLocalRef(methodParams[0].l);
		}
	}
	
	public static void openMoreGamesWindow(string moreGamesUrl){
		Debug.Log("Try open more games window");
		if (Application.platform != RuntimePlatform.Android)
			return;
		if (!isPluginInicialized)
			inicalizePointers();
		if (AndroidJNI.AttachCurrentThread() == 0){
			jvalue[] methodParams = new jvalue[1];
			methodParams[0] = new jvalue();
			methodParams[0].l = AndroidJNI.NewStringUTF(moreGamesUrl);
			AndroidJNI.CallStaticVoidMethod(mainActivityClassID,openMoreGamesMethodID,methodParams);
			AndroidJNI.DeleteLocalRef(methodParams[0].l);
		}
	}
	
	/// <summary>
	/// Unlike the other wrappers, this one does its own class and method lookup on every call and
	/// ignores the cached handles. It returns silently if either lookup yields zero.
	/// </summary>
	public static void inicializeBurstly(){
		Debug.Log("Try inicialize Burstly");
		if (Application.platform != RuntimePlatform.Android)
			return;
		if (AndroidJNI.AttachCurrentThread() == 0){
			IntPtr mainActivityClass = AndroidJNI.FindClass("com.dortador.webplugin.MainActivity");
			if (mainActivityClass == IntPtr.Zero)
				return;
			IntPtr methodID = AndroidJNI.GetStaticMethodID(mainActivityClass,"inicializeBurstly","(Ljava/lang/String;)V");
			if (methodID == IntPtr.Zero)
				return;
			jvalue[] methodParams = new jvalue[1];
			methodParams[0] = new jvalue();
			methodParams[0].l = AndroidJNI.NewStringUTF(string.Empty);
			AndroidJNI.CallStaticVoidMethod(mainActivityClass,methodID,methodParams);
			AndroidJNI.DeleteLocalRef(methodParams[0].l);
		}
	}
	
	
	/// <summary>
	/// Sends two strings in signature order: first the position, then the zone index as decimal
	/// text. For example, showBanner(2, bottom) sends "bottom" and "2".
	/// </summary>
	public static void showBanner(int bannerZoneIndex, BannerPosition position){
		Debug.Log("Try show banner (index="+bannerZoneIndex.ToString()+") at " + position.ToString());
		if (Application.platform != RuntimePlatform.Android)
			return;
		if (!isPluginInicialized)
			inicalizePointers();
		if (AndroidJNI.AttachCurrentThread() == 0){
			jvalue[] methodParams = new jvalue[2];
			methodParams[0] = new jvalue();
			methodParams[0].l = AndroidJNI.NewStringUTF(position.ToString());
			methodParams[1] = new jvalue();
			methodParams[1].l = AndroidJNI.NewStringUTF(bannerZoneIndex.ToString());
			AndroidJNI.CallStaticVoidMethod(mainActivityClassID,showBannerMethodID,methodParams);
			AndroidJNI.DeleteLocalRef(methodParams[0].l);
			// Both argument references are released after the call.
			AndroidJNI.DeleteLocalRef(methodParams[1].l);
		}
	}
	
	public static void hideBanner(){
		Debug.Log("Try hide banner");
		if (Application.platform != RuntimePlatform.Android)
			return;
		if (!isPluginInicialized)
			inicalizePointers();
		if (AndroidJNI.AttachCurrentThread() == 0){
			jvalue[] methodParams = new jvalue[1];
			methodParams[0] = new jvalue();
			methodParams[0].l = AndroidJNI.NewStringUTF(string.Empty);
			AndroidJNI.CallStaticVoidMethod(mainActivityClassID,hideBannerMethodID,methodParams);
			AndroidJNI.DeleteLocalRef(methodParams[0].l);
		}
	}
	
	/// <summary>
	/// Throttling comes first. The countdown restarts before the platform and attach checks, so an
	/// ignored request on a non-Android platform still starts the 120-second cooldown. For example,
	/// a call at 0 s goes through, a call at 60 s is skipped, and a call after about 120 s of frame
	/// time goes through.
	/// </summary>
	public static void showInterstitialScreen(int interstitionalZoneIndex){
		if (interstitialDelayTime > 0){
			Debug.Log("Interstitial delay time not ended");
			return;
		}
		interstitialDelayTime = interstitialMaxDelayTime;
		Debug.Log("Try show interstitial screen with zone index "+interstitionalZoneIndex.ToString());
		if (Application.platform != RuntimePlatform.Android)
			return;
		if (!isPluginInicialized)
			inicalizePointers();
		if (AndroidJNI.AttachCurrentThread() == 0){
			jvalue[] methodParams = new jvalue[1];
			methodParams[0] = new jvalue();
			methodParams[0].l = AndroidJNI.NewStringUTF(interstitionalZoneIndex.ToString());
			AndroidJNI.CallStaticVoidMethod(mainActivityClassID,showInterstitialMethodID,methodParams);
			AndroidJNI.DeleteLocalRef(methodParams[0].l);
		}
		
	}
	
	/// <summary>
	/// Every active instance subtracts its frame time from the same static countdown. The value may
	/// dip slightly below zero, which the greater-than-zero check treats as expired.
	/// </summary>
	public void Update(){
		if (interstitialDelayTime > 0){
			interstitialDelayTime-=Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Runs the JNI lookups on the component's first frame, so the first wrapper call does not pay
	/// for them.
	/// </summary>
	public void Start(){
		inicalizePointers();	
	}
	
}
