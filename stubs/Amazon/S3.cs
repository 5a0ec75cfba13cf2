// Stand-in for the AWS SDK for Unity, S3 client (Amazon.S3, Amazon.S3.Model). Small working replacement:
// one folder per bucket under <LocalData.Folder>/s3/, an object is the file at its key; answers at once.
using System;
using System.IO;
using System.Net;
using Amazon.CognitoIdentity;
using Amazon.Runtime;
using Amazon.S3.Model;

namespace Amazon.S3
{
	public enum S3CannedACL { Private }

	public class AmazonS3Client
	{
		public AmazonS3Client(CognitoAWSCredentials _credentials, RegionEndpoint _region) { }

		public static string PathOf(string _bucket, string _key)
		{
			return Path.Combine(LocalData.Folder, "s3", _bucket.Replace('/', '_').Replace(':', '_'), _key.TrimStart('/'));
		}

		public void GetObjectAsync(string _bucket, string _key, Action<AmazonServiceResult<GetObjectRequest, GetObjectResponse>> _callback)
		{
			var result = new AmazonServiceResult<GetObjectRequest, GetObjectResponse> { Request = new GetObjectRequest() };
			string path = PathOf(_bucket, _key);
			if (File.Exists(path))
				result.Response = new GetObjectResponse { ResponseStream = new MemoryStream(File.ReadAllBytes(path)) };
			else
				result.Exception = new FileNotFoundException("The specified key does not exist: " + _bucket + "/" + _key);
			_callback?.Invoke(result);
		}

		/// <summary>
		/// This stub copies the stream into the local file at the key and ignores CannedACL, unlike
		/// S3, which uploads over HTTP and applies the ACL.
		/// </summary>
		public void PostObjectAsync(PostObjectRequest _request, Action<AmazonServiceResult<PostObjectRequest, PostObjectResponse>> _callback)
		{
			var result = new AmazonServiceResult<PostObjectRequest, PostObjectResponse> { Request = _request };
			try
			{
				string path = PathOf(_request.Bucket, _request.Key);
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				using (FileStream file = File.Create(path)) _request.InputStream.CopyTo(file);
				result.Response = new PostObjectResponse { HttpStatusCode = HttpStatusCode.NoContent };
			}
			catch (Exception e)
			{
				result.Exception = e;
			}
			finally
			{
				_request.InputStream?.Dispose();
			}
			_callback?.Invoke(result);
		}
	}
}

namespace Amazon.S3.Model
{
	public class GetObjectRequest { }

	public class GetObjectResponse
	{
		public Stream ResponseStream { get; set; }
	}

	public class PostObjectRequest
	{
		public string Bucket { get; set; }
		public string Key { get; set; }
		public Stream InputStream { get; set; }
		public S3CannedACL CannedACL { get; set; }
	}

	public class PostObjectResponse
	{
		public HttpStatusCode HttpStatusCode { get; set; }
	}
}
