/*
 * Routes string messages to static C# events and forwards Unity lifecycle callbacks to the RiseSdk
 * object. Instance finds or creates a single listener GameObject that survives scene loads;
 * creating it also fetches RiseSdk.Instance. Each private handler takes one string, the shape
 * Unity's SendMessage delivers by method name, decodes it where needed ("<int>:<text>" pairs, "1"
 * flags, integers) and raises the matching event. Success/Failure handler pairs share one event
 * and pass a bool saying which one fired. Every handler except GetRewardAdSuccess raises its event
 * without a null check, so handlers must be subscribed before messages arrive or a
 * NullReferenceException is thrown.
 */
using System;
using UnityEngine;

public class RiseSdkListener : MonoBehaviour
{
	/// <summary>
	/// Cached listener; Unity's overloaded bool test on it treats a destroyed component as absent,
	/// so a destroyed listener is looked up or rebuilt again.
	/// </summary>
	private static RiseSdkListener _instance;

	/// <summary>
	/// This field shares its name with the RiseSdk type. It is set only when Instance builds a new
	/// listener, and the lifecycle handlers below call into it.
	/// </summary>
	private static RiseSdk RiseSdk;

	public static event Action OnExitCanceledEvent;
	public static event Action<string> GoogleAuthResultEvent;
	public static event Action<bool, string> OnGoogleCloudLoadResultEvent;
	/// <summary>
	/// Carries the reward id parsed by parseInt, so a non-numeric payload arrives as 0.
	/// </summary>
	public static event Action<int> GetRewardAdSuccessEvent;
	public static event Action<int, string> OnPaymentTimesOutEvent;
	public static event Action<int, string> OnPaymentSuccessEvent;
	public static event Action<int, string> OnPaymentFailureEvent;
	public static event Action<int, string> OnPaymentCancelEvent;
	public static event Action<string> OnAlertDlgBtnClickEvent;
	public static event Action<string> OnLoadAchievementsCompleteEvent;
	public static event Action<string> OnSdkInitCompleteEvent;
	public static event Action<int, string> OnAdShowEvent;
	public static event Action<int, string> OnAdHideEvent;
	public static event Action<int, string> OnAdFailedEvent;
	public static event Action<int, string> OnAdClickEvent;
	public static event Action<int, string> OnAdLoadedEvent;
	public static event Action<string, string> OnGetRankEvent;
	public static event Action<string, string> OnGetLevelRankEvent;
	public static event Action<string, string> OnGetMyselfRankEvent;
	public static event Action<bool, string> OnCloudSubmitScoreEvent;
	public static event Action<bool, string> OnCloudSubmitNameEvent;
	public static event Action<bool, string> OnCloudGetNameEvent;
	public static event Action<bool, string> OnCloudGetLeaderBoardsEvent;
	public static event Action<bool, string> OnCloudGetAllLeaderBoardsEvent;
	public static event Action<bool, string> OnCloudGetLeaderBoardsCountEvent;
	public static event Action<bool, string> OnCloudGetLeaderBoardsTitlesEvent;
	public static event Action<bool, string> OnCloudGetAllLeaderBoardsTitlesEvent;
	public static event Action<bool, string> OnCloudSignInEvent;
	public static event Action<bool, string> OnCloudFeedbackEvent;
	public static event Action<bool, string> OnCloudGetMailEvent;
	/// <summary>
	/// True only when the trimmed payload equals "1".
	/// </summary>
	public static event Action<bool> OnCloudHasNewMailEvent;
	public static event Action<bool> OnCloudVerifyMailEvent;
	public static event Action<bool, string> OnCloudGetNoticeEvent;
	public static event Action<int> OnCloudSalesClickEvent;
	public static event Action<bool, string> OnCloudGetSalesEvent;
	public static event Action<bool, string> OnCloudGetExtraEvent;
	public static event Action<bool, string> OnCloudGetMSecTimeEvent;
	public static event Action<bool> OnCloudVerifiedEvent;
	public static event Action<string> OnBannerShowEvent;
	public static event Action<string> OnBannerHideEvent;
	public static event Action<string> OnBannerFailedEvent;
	public static event Action<string> OnBannerClickEvent;
	public static event Action<string> OnBannerLoadedEvent;
	public static event Action<string> OnFacebookLoginSuccessEvent;
	public static event Action<string> OnFacebookLoginFailureEvent;
	public static event Action<string> OnFacebookLoginCancelEvent;
	public static event Action<string> OnFacebookShareSuccessEvent;
	public static event Action<string> OnFacebookShareFailureEvent;
	public static event Action<string> OnFacebookShareCancelEvent;
	public static event Action<string> OnFacebookInviteSuccessEvent;
	public static event Action<string> OnFacebookInviteFailureEvent;
	public static event Action<string> OnFacebookInviteCancelEvent;
	public static event Action<string> OnFacebookChallengeSuccessEvent;
	public static event Action<string> OnFacebookChallengeFailureEvent;
	public static event Action<string> OnFacebookChallengeCancelEvent;

	/// <summary>
	/// Returns a listener already in the scene if FindObjectOfType finds one, otherwise builds a
	/// new GameObject with the component.
	/// </summary>
	public static RiseSdkListener Instance {
		get{
			if (!_instance){
				_instance = FindObjectOfType (typeof(RiseSdkListener)) as RiseSdkListener;

				if (!_instance){
					var obj = new GameObject ("RiseSdkListener");
					// This must run before AddComponent, because AddComponent runs Awake at once
					// and Awake calls OnStart on this field.
					RiseSdk = RiseSdk.Instance;

					_instance = obj.AddComponent<RiseSdkListener> ();

					// Keeps the listener across scene loads so messages sent to it by name still
					// reach it.
					DontDestroyOnLoad (obj);
				}
			}
			
			return _instance;
		}
	}

	/// <summary>
	/// Lenient parse: "42" gives 42, while "abc", null or "2147483648" (overflow) make int.Parse
	/// throw, which is logged and turned into 0.
	/// </summary>
	private static int parseInt(string data){
		int ret = 0;
		try{
		    ret =int.Parse(data);
		}
		catch (Exception e){
			ret = 0;
			Debug.Log(e.Message);
		}

		return ret;
	}

	//通知
	private void OnApplicationPause(bool pauseStatus)
	{
		// Only entering pause is forwarded. OnResume comes from focus gain in OnApplicationFocus,
		// so it can fire without a preceding pause.
		if (pauseStatus) {
			RiseSdk.OnPause ();
		}
	}
		
	private void OnApplicationFocus(bool focusStatus)
	{
		// Losing focus forwards nothing.
		if (focusStatus) {
			RiseSdk.OnResume ();
		}
	}

	private void OnApplicationQuit() {
		// On quit, stop is sent before destroy.
		RiseSdk.OnStop();
		RiseSdk.OnDestroy();
	}

	private void Awake ()
	{
		// Runs when the component is created and needs the RiseSdk field already assigned, as
		// Instance does before AddComponent.
		RiseSdk.OnStart ();
	}

	void OnExitCanceled(string data){
		// The payload is ignored; only the notification matters.
		OnExitCanceledEvent ();
	}

	void GoogleAuthResult(string data){
		GoogleAuthResultEvent (data);
	}

	void OnGoogleCloudLoadResultFail(string data){
		OnGoogleCloudLoadResultEvent (false, data);
	}

	void OnGoogleCloudLoadResultSuccess(string data){
		OnGoogleCloudLoadResultEvent (true, data);
	}

	void GetRewardAdSuccess (string data) {
		Debug.Log("GetRewardAdSuccess + " + data);
		int rewardID = parseInt(data);
		// The only handler that tolerates having no subscribers: it logs instead of raising the
		// event.
		if (GetRewardAdSuccessEvent != null && GetRewardAdSuccessEvent.GetInvocationList().Length > 0) {
			GetRewardAdSuccessEvent(rewardID);
		} else {
			Debug.Log("GetRewardAdSuccessEvent Length = 0");
		}
		Debug.Log("GetRewardAdSuccess complete");
	}
		
	void PaymentOnTimesOut(string data){
		// The payload is "<int>:<text>", so "3:ok" gives (3, "ok"). Only the text up to a second
		// colon is passed: "3:a:b" gives "a". With no colon infos[1] throws
		// IndexOutOfRangeException, and a non-numeric first part makes int.Parse throw
		// FormatException.
		string[] infos = data.Split(':');
		OnPaymentTimesOutEvent(int.Parse(infos[0]), infos[1]);
	}

	void PaymentOnSuccess(string data){
		// Same "<int>:<text>" format and exceptions as PaymentOnTimesOut.
		string[] infos = data.Split(':');
		OnPaymentSuccessEvent(int.Parse(infos[0]), infos[1]);
	}

	void PaymentOnFailure(string data){
		string[] infos = data.Split(':');
		OnPaymentFailureEvent (int.Parse (infos [0]), infos [1]);
	}

	void PaymentOnCancel(string data){
		string[] infos = data.Split(':');
		OnPaymentCancelEvent (int.Parse (infos [0]), infos [1]);
	}

	void OnAlertDlgBtnClick(string msg){
		// Null becomes an empty string before the event is raised.
		msg = msg == null ? string.Empty : msg;
		OnAlertDlgBtnClickEvent (msg);
	}

	void OnLoadAchievementsComplete(string json){
		// A null payload becomes "{}", so subscribers receive an empty JSON object instead of
		// null.
		json = json == null ? "{}" : json;
		OnLoadAchievementsCompleteEvent (json);
	}

	void SdkInitComplete(string data){

		data = data == null ? string.Empty : data;
		OnSdkInitCompleteEvent (data);
	}

	void OnAdShow(string data){
		// Ad messages use the same split as payments, so "2:loaded" gives (2, "loaded") and a
		// missing colon throws.
		string[] infos = data.Split (':');
		OnAdShowEvent (int.Parse (infos[0]), infos [1]);
	}

	void OnAdHide(string data){
		string[] infos = data.Split (':');
		OnAdHideEvent (int.Parse (infos[0]), infos [1]);
	}

	void OnAdFailed(string data){
		string[] infos = data.Split (':');
		OnAdFailedEvent (int.Parse (infos[0]), infos [1]);
	}

	void OnAdClick(string data){
		string[] infos = data.Split (':');
		OnAdClickEvent (int.Parse (infos[0]), infos [1]);
	}

	void OnAdLoaded(string data){
		string[] infos = data.Split (':');
		OnAdLoadedEvent (int.Parse (infos[0]), infos [1]);
	}

	void OnBannerShow(string data){
		// Banner handlers forward the raw string unchanged.
		OnBannerShowEvent (data);
	}

	void OnBannerHide(string data){
		OnBannerHideEvent (data);
	}

	void OnBannerFailed(string data){
		OnBannerFailedEvent (data);
	}

	void OnBannerClick(string data){
		OnBannerClickEvent (data);
	}

	void OnBannerLoaded(string data){
		OnBannerLoadedEvent (data);
	}

	void OnCloudSubmitScoreSuccess(string data){
		// Each Success/Failure pair raises one event with true or false first and the payload
		// passed unchanged.
		OnCloudSubmitScoreEvent (true, data);
	}

	void OnCloudSubmitScoreFailure(string data){
		OnCloudSubmitScoreEvent (false, data);
	}

	void OnCloudGetLeaderBoardsSuccess(string data){
		OnCloudGetLeaderBoardsEvent (true, data);
	}

	void OnCloudGetLeaderBoardsFailure(string data){
		OnCloudGetLeaderBoardsEvent (false, data);
	}

	void OnCloudGetAllLeaderBoardsSuccess(string data){
		OnCloudGetAllLeaderBoardsEvent (true, data);
	}

	void OnCloudGetAllLeaderBoardsFailure(string data){
		OnCloudGetAllLeaderBoardsEvent (false, data);
	}

	void OnCloudGetLeaderBoardsCountSuccess(string data){
		OnCloudGetLeaderBoardsCountEvent (true, data);
	}

	void OnCloudGetLeaderBoardsCountFailure(string data){
		OnCloudGetLeaderBoardsCountEvent (false, data);
	}

	void OnCloudGetLeaderBoardsTitlesSuccess(string data){
		OnCloudGetLeaderBoardsTitlesEvent (true, data);
	}

	void OnCloudGetLeaderBoardsTitlesFailure(string data){
		OnCloudGetLeaderBoardsTitlesEvent (false, data);
	}

	void OnCloudGetAllLeaderBoardsTitlesSuccess(string data){
		OnCloudGetAllLeaderBoardsTitlesEvent (true, data);
	}

	void OnCloudGetAllLeaderBoardsTitlesFailure(string data){
		OnCloudGetAllLeaderBoardsTitlesEvent (false, data);
	}
		
	void OnCloudSignInSuccess(string data){
		OnCloudSignInEvent (true, data);
	}

	void OnCloudSignInFailure(string data){
		OnCloudSignInEvent (false, data);
	}

	void OnCloudFeedbackSuccess(string data){
		OnCloudFeedbackEvent (true, data);
	}

	void OnCloudFeedbackFailure(string data){
		OnCloudFeedbackEvent (false, data);
	}

	void OnCloudGetMailSuccess(string data){
		OnCloudGetMailEvent (true, data);
	}

	void OnCloudGetMailFailure(string data){
		OnCloudGetMailEvent (false, data);
	}

	void OnCloudHasNewMail(string data){
		// The trimmed payload must equal "1" exactly. " 1\n" gives true, while "0", "true" or ""
		// give false, and null throws on Trim.
		OnCloudHasNewMailEvent (data.Trim().Equals("1"));
	}

	void OnCloudVerifyMail(string data){
		// Same exact "1" test as OnCloudHasNewMail.
		OnCloudVerifyMailEvent (data.Trim().Equals("1"));
	}

	void OnCloudGetNoticeSuccess(string data){
		OnCloudGetNoticeEvent (true, data);
	}

	void OnCloudGetNoticeFailure(string data){
		OnCloudGetNoticeEvent (false, data);
	}

	void OnCloudSalesClick(string data){
		// Null or empty maps to "0", so a missing payload reports 0. Other non-numeric text still
		// makes int.Parse throw FormatException.
		data = data == null || data.Length < 1 ? "0" : data;
		OnCloudSalesClickEvent (int.Parse(data));
	}

	void OnCloudGetSalesSuccess(string data){
		OnCloudGetSalesEvent (true, data);
	}

	void OnCloudGetSalesFailure(string data){
		OnCloudGetSalesEvent (false, data);
	}

	void OnCloudGetExtraSuccess(string data){
		OnCloudGetExtraEvent (true, data);
	}

	void OnCloudGetExtraFailure(string data){
		OnCloudGetExtraEvent (false, data);
	}

	void OnCloudGetMSecTimeSuccess(string data){
		OnCloudGetMSecTimeEvent (true, data);
	}

	void OnCloudGetMSecTimeFailure(string data){
		OnCloudGetMSecTimeEvent (false, data);
	}

	void OnCloudVerified(string data){
		// Same trimmed "1" test as the mail flags.
		OnCloudVerifiedEvent (data.Trim().Equals("1"));
	}

	void OnCloudSubmitNameSuccess(string data){
		OnCloudSubmitNameEvent (true, data);
	}

	void OnCloudSubmitNameFailure(string data){
		OnCloudSubmitNameEvent (false, data);
	}

	void OnCloudGetNameSuccess(string data){
		OnCloudGetNameEvent (true, data);
	}

	void OnCloudGetNameFailure(string data){
		OnCloudGetNameEvent (false, data);
	}

	void facebookLoginSuccess(string id){
		// Facebook handlers pass their string straight through. The success handlers name it id
		// and the others name it msg.
		OnFacebookLoginSuccessEvent (id);
	}

	void facebookLoginFailure(string msg){
		OnFacebookLoginFailureEvent (msg);
	}

	void facebookLoginCancel(string msg){
		OnFacebookLoginCancelEvent (msg);
	}

	void facebookShareSuccess(string id){
		OnFacebookShareSuccessEvent (id);
	}

	void facebookShareFailure(string msg){
		OnFacebookShareFailureEvent (msg);
	}
		
	void facebookShareCancel(string msg){
		OnFacebookShareCancelEvent (msg);
	}

	void facebookInviteSuccess(string id){
		OnFacebookInviteSuccessEvent (id);
	}

	void facebookInviteFailure(string msg){
		OnFacebookInviteFailureEvent (msg);
	}

	void facebookInviteCancel(string msg){
		OnFacebookInviteCancelEvent (msg);
	}

	void facebookChallengeSuccess(string id){
		OnFacebookChallengeSuccessEvent (id);
	}

	void facebookChallengeFailure(string msg){
		OnFacebookChallengeFailureEvent (msg);
	}

	void facebookChallengeCancel(string msg){
		OnFacebookChallengeCancelEvent (msg);
	}
}
