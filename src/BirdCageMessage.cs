using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace BirdCage
{
	/// <summary>
	/// One call to the backend. Execute sends the request from the message runner's coroutine: a GET
	/// carries its parameters in the query string, a POST as a JSON body. The reply is loaded into
	/// Response, then Result is set and OnResponseRecieved raised.
	/// </summary>
	public class BirdCageMessage<TReq, TResp> : IWebMessage
		where TReq : BirdCageWebRequest
		where TResp : BirdCageWebResponse
	{
		TReq m_Request;
		TResp m_Response;
		string m_URL;
		WebMethod m_Method;
		WebResult m_Result = WebResult.UNSENT;

		public event WebMessageHandler OnResponseRecieved;

		public BirdCageMessage(TReq request, TResp response, string url, WebMethod method)
		{
			m_Request = request;
			m_Response = response;
			m_URL = url;
			m_Method = method;
		}

		/// <summary>
		/// UNSENT, PENDING while in flight, then SUCCESS; FAILED when no reply came,
		/// FAIL_REQUEST_REJECTED when the server answered with a failing result code.
		/// </summary>
		public WebResult Result
		{
			get { return m_Result; }
		}

		public TResp Response
		{
			get { return m_Response; }
		}

		public void Execute()
		{
			m_Result = WebResult.PENDING;
			BirdCageMessageRunner.Run(Send());
		}

		IEnumerator Send()
		{
			JNode parameters = m_Request.GenerateParameters();
			WWW www;
			if(m_Method == WebMethod.GET)
			{
				string query = parameters.ToQueryString();
				www = new WWW(query.Length > 0 ? m_URL + "?" + query : m_URL);
			}
			else
			{
				Dictionary<string, string> headers = new Dictionary<string, string>();
				headers["Content-Type"] = "application/json";
				www = new WWW(m_URL, Encoding.UTF8.GetBytes(parameters.ToString()), headers);
			}
			yield return www;

			string error = www.error;
			if(error != null)
			{
				m_Result = WebResult.FAILED;
			}
			else if(m_Response.Load(JNode.Parse(www.text)))
			{
				m_Result = WebResult.SUCCESS;
			}
			else
			{
				m_Result = WebResult.FAIL_REQUEST_REJECTED;
				error = m_Response.m_message;
			}
			if(OnResponseRecieved != null)
			{
				OnResponseRecieved(this, error);
			}
		}
	}
}
