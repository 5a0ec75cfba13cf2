// Stand-in for the AWS SDK for Unity, Lambda client (Amazon.Lambda, Amazon.Lambda.Model). Plain replacement:
// InvokeAsync hands the function name and payload to the backend stand-in (Amazon.Backend) and answers at once.
using System;
using System.IO;
using System.Text;
using Amazon.CognitoIdentity;
using Amazon.Lambda.Model;
using Amazon.Runtime;

namespace Amazon.Lambda
{
	public enum InvocationType { RequestResponse }

	public class AmazonLambdaClient
	{
		public AmazonLambdaClient(CognitoAWSCredentials _credentials, RegionEndpoint _region) { }

		public void InvokeAsync(InvokeRequest _request, Action<AmazonServiceResult<InvokeRequest, InvokeResponse>> _callback)
		{
			var result = new AmazonServiceResult<InvokeRequest, InvokeResponse> { Request = _request, Response = new InvokeResponse() };
			string answer;
			try
			{
				answer = Backend.Invoke(_request.FunctionName, _request.Payload);
			}
			catch (Exception e)
			{
				// A function that throws answers as Lambda does: FunctionError set, the message in the payload.
				UnityEngine.Debug.LogError("[Backend] " + _request.FunctionName + " failed: " + e);
				result.Response.FunctionError = "Unhandled";
				answer = Newtonsoft.Json.JsonConvert.SerializeObject(new { errorMessage = e.Message });
			}
			result.Response.Payload = new MemoryStream(Encoding.UTF8.GetBytes(answer));
			_callback?.Invoke(result);
		}
	}
}

namespace Amazon.Lambda.Model
{
	public class InvokeRequest
	{
		public string FunctionName { get; set; }
		public string Payload { get; set; }
		public InvocationType InvocationType { get; set; }
	}

	public class InvokeResponse
	{
		public string FunctionError { get; set; }
		public MemoryStream Payload { get; set; }
	}
}
