/// <summary>
/// Sets the organizer app's global configuration by overwriting static fields after the base
/// constructor. Any app that builds this config gets these values, which replace whatever the base
/// set.
/// </summary>
public class BSOrganizerAppConfig : BSAdminAppConfig
{
    public BSOrganizerAppConfig() : base()
    {
        //----------------------------------------------------//
        // unity params
        //----------------------------------------------------//

        //debug
		ISAppConfigMgr.TR_TEST = false;
		ISAppConfigMgr.TR_TEST_LANGUAGE = "fr-fr";

        //----------------------------------------------------//
        // APP CONFIG
        //----------------------------------------------------//

        //overwrite the mobile app value!
		BSAppConfig.FRAMERATE = 15;
        BSAppConfig.APP_VERSION = 208000;

        // Store identifiers and the download site address used by the app.
        BSAppConfig.APP_ID = "com.example.admin";
        BSAppConfig.APP_ANDROID_ID = "com.example.admin";
        BSAppConfig.APP_IOS_ID = "YOUR_IOS_APP_ID";
        BSAppConfig.APP_WEBSITE = "https://www.scoringapp.example/download";

        //----------------------------------------------------//
        // FEATURES CONFIG        
        //----------------------------------------------------//

        BSAppConfig.AUTH_CAN_SKIP = false;

        //CHEAT
        BSAppConfig.CHEAT_AUTH_ONLY_SKIP = false;
        // Private events are listed even though the other cheat flags are off.
        BSAppConfig.CHEAT_EVENTS_SHOW_PRIVATE = true;

        BSAppConfig.CHEAT_AD_HIDE_NATIVE = false;
        BSAppConfig.CHEAT_AD_HIDE_VIDEO = false;

        //DATA
        BSAppConfig.DATA_STATS_USE_CACHE = true;

        //NETWORK
        BSAppConfig.AWS_SANDBOX = false;

        // Each network setting is paired with a _SANDBOX counterpart, and AWS_SANDBOX above is
        // false.
        BSAppConfig.AWS_IDENTITY_POOL_ID = "us-east-1:YOUR_IDENTITY_POOL_ID";
        BSAppConfig.AWS_IDENTITY_POOL_ID_SANDBOX = "ap-northeast-1:YOUR_SANDBOX_IDENTITY_POOL_ID";

        BSAppConfig.AWS_ENDPOINT = "USEast1";
        BSAppConfig.AWS_ENDPOINT_SANDBOX = "APNortheast1";

        BSAppConfig.AWS_S3_IMG = "https://cdn.scoringapp.example/img/";
        BSAppConfig.AWS_S3_IMG_SANDBOX = "https://s3-ap-northeast-1.amazonaws.com/YOUR_SANDBOX_IMG_BUCKET/img/";

        BSAppConfig.AWS_S3_BUCKET = "YOUR_S3_BUCKET";
        BSAppConfig.AWS_S3_BUCKET_SANDBOX = "YOUR_S3_BUCKET_SANDBOX";

        BSAppConfig.AWS_S3_BUCKET_URL = "https://s3-us-east-1.amazonaws.com/YOUR_S3_BUCKET/";
        BSAppConfig.AWS_S3_BUCKET_URL_SANDBOX = "https://s3-ap-northeast-1.amazonaws.com/YOUR_S3_BUCKET_SANDBOX/";
    }
}
