// Stand-in for the AWS SDK for Unity, core parts (Amazon, Amazon.Runtime): regions, the initializer,
// the SDK settings and the callback result type. Plain replacement, not the SDK: nothing leaves this
// machine; the AWS stand-ins keep their data under LocalData.Folder.
using System;
using System.IO;

namespace Amazon
{
	public class RegionEndpoint
	{
		public static readonly RegionEndpoint USEast1 = new RegionEndpoint("us-east-1");
		public static readonly RegionEndpoint EUWest1 = new RegionEndpoint("eu-west-1");
		public static readonly RegionEndpoint USWest1 = new RegionEndpoint("us-west-1");
		public static readonly RegionEndpoint USWest2 = new RegionEndpoint("us-west-2");
		public static readonly RegionEndpoint APNortheast1 = new RegionEndpoint("ap-northeast-1");

		public string SystemName { get; }
		RegionEndpoint(string _name) { SystemName = _name; }
		public override string ToString() { return SystemName; }
	}

	public static class UnityInitializer
	{
		// The SDK runs its callbacks on the main thread; here every call answers at once on the caller's thread.
		public static void AttachToGameObject(UnityEngine.GameObject _gameObject) { }
	}

	public static class AWSConfigs
	{
		public enum HttpClientOption { UnityWebRequest }
		public static HttpClientOption HttpClient { get; set; }
	}

	// Where the AWS stand-ins keep their data: backend/ (Lambda), s3/<bucket>/, kinesis/, cognito/.
	// A test may point it at a fresh folder and call Reset().
	public static class LocalData
	{
		static string __folder;
		public static string Folder
		{
			get { return __folder ?? UnityEngine.Application.persistentDataPath; }
			set { __folder = value; }
		}

		public static void Reset()
		{
			foreach (string sub in new[] { "backend", "s3", "kinesis", "cognito" })
			{
				string path = Path.Combine(Folder, sub);
				if (Directory.Exists(path)) Directory.Delete(path, true);
			}
			Amazon.Kinesis.AmazonKinesisClient.ClearMemory();
		}
	}
}

namespace Amazon.Runtime
{
	public class AmazonServiceResult<TRequest, TResponse>
	{
		public TRequest Request { get; set; }
		public TResponse Response { get; set; }
		public Exception Exception { get; set; }
	}
}
