/*
 * Holds app-wide settings as static fields and derives runtime values from them on each call. Most
 * getters choose between a production and a sandbox value by reading AWS_SANDBOX at call time, so
 * changing that flag redirects every later S3, Cognito pool and region lookup without touching
 * callers. Platform-dependent values, such as video ad units and the store link, are picked from
 * Application.platform on each call. CreateS3ImageURL builds image paths on top of
 * GetAWSS3ImageURL, and GetSocialMediaId reads the profile handles declared at the end of the
 * class.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class BSAppConfig : ISAppConfigMgr
{
    // CHEATS

    public static List<int>				ADMIN_USERS = new List<int>();

    public static Boolean				AUTH_CAN_SKIP = true;
    public static Boolean				CHEAT_AUTH_ONLY_SKIP = true;
    public static Boolean				CHEAT_EVENTS_SHOW_PRIVATE = true;
    public static Boolean				CHEAT_EVENTS_SHOW_PRIVATE_FOR_ADMIN = true;
    public static Boolean				CHEAT_AD_HIDE_NATIVE = false;
    public static Boolean				CHEAT_AD_HIDE_VIDEO = false;
    public static Boolean				CHEAT_SEARCH_SHOW_GHOSTS = false;

    /// <summary>
    /// Membership is a linear scan of the list, which starts empty, so every id counts as non-admin
    /// until ids are added.
    /// </summary>
    public static Boolean				IsUserAdmin(int _id) { return ADMIN_USERS.Contains(_id); }
    /// <summary>
    /// Reports CHEAT_AUTH_ONLY_SKIP as it stands; AUTH_CAN_SKIP is not read here.
    /// </summary>
    public static Boolean				CheatSkipAuth() { return CHEAT_AUTH_ONLY_SKIP; }

    // APP

    public static int					APP_VERSION = 0;
	public static string				APP_ID = "";
	public static string				APP_ANDROID_ID = "";
	public static string				APP_IOS_ID = "";
	public static string				APP_WEBSITE = "";

	public const string					ADMOB_ADUNIT_VIDEO_IOS = "YOUR_ADMOB_ADUNIT_VIDEO_IOS";
	public const string					ADMOB_ADUNIT_VIDEO_ANDROID = "YOUR_ADMOB_ADUNIT_VIDEO_ANDROID";
	public const string					ADMOB_ADUNIT_REWARDED_VIDEO_IOS = "YOUR_ADMOB_ADUNIT_REWARDED_VIDEO_IOS";
	public const string					ADMOB_ADUNIT_REWARDED_VIDEO_ANDROID = "YOUR_ADMOB_ADUNIT_REWARDED_VIDEO_ANDROID";

	// FORMAT
	public const string					JERSEY_COLORS_DEFAULT = "red,white,yellow,blue,black,green,pink,orange,teal,gold,grey";

	/// <summary>
	/// "0.##" keeps at most two decimals and drops trailing zeros: 3.5f gives "3.5", 2f gives "2"
	/// and 1.256f gives "1.26". ToString uses the current culture, so the decimal separator can be
	/// a comma.
	/// </summary>
	public static string				FORMAT_SCORE = "0.##";
    public static string				GetSocialMediaId(ISUtils.SocialMedia _socialMedia)
    {
        // Enum values other than these three fall through to an empty string.
        if (_socialMedia == ISUtils.SocialMedia.Facebook)
            return SOCIAL_MEDIA_FACEBOOK;
        else if (_socialMedia == ISUtils.SocialMedia.Instagram)
            return SOCIAL_MEDIA_INSTAGRAM;
        else if (_socialMedia == ISUtils.SocialMedia.Twitter)
            return SOCIAL_MEDIA_TWITTER;
        return "";
    }
    /// <summary>
    /// With _isDifference set, 1.5f becomes "+1.5"; the plus sign is prepended to whatever the
    /// format produced.
    /// </summary>
    public static string				FormatScore(float _score, Boolean _isDifference = false) { string _txt = _score.ToString(FORMAT_SCORE); if (_isDifference) _txt = "+" + _txt; return _txt; }
    /// <summary>
    /// Local device time, not UTC.
    /// </summary>
    public static DateTime				Now() { return DateTime.Now; }

	// FRAMERATE

	public static int					FRAMERATE = 30;
    public static int                   GetFramerate() { return FRAMERATE; }

    // ADS

    public static string                GetVideoAdUnitId() { return Application.platform == RuntimePlatform.IPhonePlayer ? ADMOB_ADUNIT_VIDEO_IOS : ADMOB_ADUNIT_VIDEO_ANDROID; }
    /// <summary>
    /// Every platform other than iOS, including the editor and desktop builds, gets the Android ad
    /// unit.
    /// </summary>
    public static string                GetRewardedVideoAdUnitId() { return Application.platform == RuntimePlatform.IPhonePlayer ? ADMOB_ADUNIT_REWARDED_VIDEO_IOS : ADMOB_ADUNIT_REWARDED_VIDEO_ANDROID; }

    // AWS

	public static Boolean				AWS_SANDBOX = true;

	public static string				AWS_IDENTITY_POOL_ID = "YOUR_AWS_IDENTITY_POOL_ID";
	public static string				AWS_IDENTITY_POOL_ID_SANDBOX = "YOUR_AWS_IDENTITY_POOL_ID_SANDBOX";

	/// <summary>
	/// These names are matched as strings in GetAWSEndPoint; a name it does not list falls back to
	/// USEast1.
	/// </summary>
	public static string				AWS_ENDPOINT = "USWest2";
	public static string				AWS_ENDPOINT_SANDBOX = "EUWest1";

	public static string				AWS_S3 = "https://cdn.sportsapp.example/";
	public static string				AWS_S3_SANDBOX = "https://s3-ap-northeast-1.amazonaws.com/example-static-sandbox/";

	public static string				AWS_S3_IMG = "https://cdn.sportsapp.example/img/";
	public static string				AWS_S3_IMG_SANDBOX = "https://s3-ap-northeast-1.amazonaws.com/example-static-sandbox/img/";

	/// <summary>
	/// GetAWSS3ImageURL uses this pair when _useCache is false and the _IMG pair above when it is
	/// true.
	/// </summary>
	public static string				AWS_S3_IMG_REAL = "https://s3.amazonaws.com/example-app-static/img/";
	public static string				AWS_S3_IMG_REAL_SANDBOX = "https://s3.amazonaws.com/example-static-sandbox/img/";

	public static string				AWS_S3_BUCKET = "example-static";
	public static string				AWS_S3_BUCKET_SANDBOX = "example-static-sandbox";
	public static string				AWS_S3_BUCKET_URL = "https://s3-us-west-2.amazonaws.com/example-static/";
	public static string				AWS_S3_BUCKET_URL_SANDBOX = "https://s3-eu-west-1.amazonaws.com/example-static-sandbox/";

	public static string				AWS_S3_BUCKET_VIDEO = "example-video";
	public static string				AWS_S3_BUCKET_VIDEO_SANDBOX = "example-video-sandbox";

	public static Boolean               GetAWSSandBox() { return AWS_SANDBOX; }

	/// <summary>
	/// Returns the bucket names, not full addresses; GetAWSS3BucketFullURL returns the address
	/// pair.
	/// </summary>
	public static string                GetAWSS3BucketURL() { return AWS_SANDBOX ? AWS_S3_BUCKET_SANDBOX : AWS_S3_BUCKET; }
	public static string                GetAWSS3BucketVideoURL() { return AWS_SANDBOX ? AWS_S3_BUCKET_VIDEO_SANDBOX : AWS_S3_BUCKET_VIDEO; }

	public static string                GetAWSS3BucketFullURL() { return AWS_SANDBOX ? AWS_S3_BUCKET_URL_SANDBOX : AWS_S3_BUCKET_URL; }

	public static string                GetAWSS3URL() { return AWS_SANDBOX ? AWS_S3_SANDBOX : AWS_S3; }
	public static string                GetAWSS3ImageURL(Boolean _useCache = true) { return _useCache ? (AWS_SANDBOX ? AWS_S3_IMG_SANDBOX : AWS_S3_IMG) : (AWS_SANDBOX ? AWS_S3_IMG_REAL_SANDBOX : AWS_S3_IMG_REAL); }

	/// <summary>
	/// Result is image base + entity + "/" + type + "/" + id + size suffix + ".jpg". For entity
	/// user, type profile, id "42" and width 100 it ends in "user/profile/42-025.jpg". Enum names
	/// are used verbatim as path segments, so renaming an enum member changes the path.
	/// </summary>
	public static string                CreateS3ImageURL(string _id, BSImg.S3Image _type, BSImg.S3Entity _entity = BSImg.S3Entity.user, Boolean _useCache = true, int _width = -1, Boolean _addExtension = true)
    {
        string url = GetAWSS3ImageURL(_useCache);

        url += _entity.ToString() + "/";
        url += _type.ToString() + "/";
        url += _id;

        // The default width of -1, or zero, skips the suffix and keeps the full-size name.
        if (_width > 0)
        {
            string suffix = "";
            // The suffix is chosen from the requested width. Widths above the top step (1440 for
            // banner, 384 for profile) and any other image type get no suffix, so the full-size
            // file is used.
            if (_type == BSImg.S3Image.banner)
            {
                // Example: a banner requested at 600 wide fails the 240 and 480 checks and gets
                // "-050".
                if (_width <= 240)
                    suffix = "-012";
                else if (_width <= 480)
                    suffix = "-025";
                else if (_width <= 960)
                    suffix = "-050";
                else if (_width <= 1440)
                    suffix = "-075";

            }
            else if (_type == BSImg.S3Image.profile)
            {
                if (_width <= 64)
                    suffix = "-012";
                else if (_width <= 128)
                    suffix = "-025";
                else if (_width <= 256)
                    suffix = "-050";
                else if (_width <= 384)
                    suffix = "-075";
            }
            // An empty suffix appends nothing, leaving the full-size name.
            url += suffix;
        }

        // With _addExtension false the caller must supply the extension itself.
        if (_addExtension)
		    url += ".jpg";

        return url;
    }

	public static string                GetAWSCognitoIdentityPoolId() { return AWS_SANDBOX ? AWS_IDENTITY_POOL_ID_SANDBOX : AWS_IDENTITY_POOL_ID; }

	public static Amazon.RegionEndpoint	GetAWSEndPoint()
	{
        // Sandbox picks the region name first, then the chain below maps it to an endpoint object.
        string region = AWS_SANDBOX ? AWS_ENDPOINT_SANDBOX : AWS_ENDPOINT;
		if (region == "USEast1")
            return Amazon.RegionEndpoint.USEast1;
		else if (region == "EUWest1")
			return Amazon.RegionEndpoint.EUWest1;
		else if (region == "USWest1")
			return Amazon.RegionEndpoint.USWest1;
		else if (region == "USWest2")
			return Amazon.RegionEndpoint.USWest2;
		else if (region == "APNortheast1")
			return Amazon.RegionEndpoint.APNortheast1;
		// Any unrecognized region name, including an empty one, ends up here.
		return Amazon.RegionEndpoint.USEast1;
	}

	public static string				GetAppURL()
	{
        // The website stays the result on every platform other than Android and iOS, such as the
        // editor.
        string url = APP_WEBSITE;
		if (Application.platform == RuntimePlatform.Android)
			url = ISUtils.CreateAndroidAppUrl(APP_ANDROID_ID);
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
			url = ISUtils.CreateIOSAppUrl(APP_IOS_ID);
		return url;
	}

	// DATA STATS SYNC

	public static Boolean				DATA_STATS_USE_CACHE = false;

	// AD

	public static int					VIDEO_AD_NB_SKIPS = 1;

	// RACE CONNECTION

	public static int					RACE_CONNECTION_NB_ATTEMPTS = 1200;
	/// <summary>
	/// If each attempt waits this long, the 1200 attempts above add up to about 120 seconds.
	/// </summary>
	public static float					RACE_CONNECTION_WAIT_RETRY = 0.1f;
	public static Boolean				RACE_CONNECTION_AUTO_RECONNECT = true;
	public static float					RACE_FILE_READ_DELAY = 0.2f;

	// UI

	public static float					REFRESH_UI_HEATS = 0.5f;
	public static float					REFRESH_UI_HEATS_FEED = 0.5f;

	// PRIVACY

	public static string				LINK_TERMS_OF_USE = "https://www.sportsapp.example/terms-of-use";
	public static string				LINK_PRIVACY_POLICY = "https://www.sportsapp.example/privacy-policy";

	// PROFILE

	public static string				SOCIAL_MEDIA_FACEBOOK = "ExampleSportsApp";
	public static string				SOCIAL_MEDIA_INSTAGRAM = "examplesportsapp";
	public static string				SOCIAL_MEDIA_TWITTER = "examplesportsapp";
}
