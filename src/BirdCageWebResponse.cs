namespace BirdCage
{
	/// <summary>
	/// Base of every response: the server's result code and message.
	/// </summary>
	public class BirdCageWebResponse
	{
		/// <summary>
		/// The result code of a request the server carried out.
		/// </summary>
		public const int RESULT_OK = 200;

		public int m_resultCode;
		public string m_message;

		public BirdCageWebResponse()
		{
		}

		/// <summary>
		/// Reads "result_code" and "message"; false when there is no reply or the code is not
		/// RESULT_OK, so subclasses read their data only from a successful reply.
		/// </summary>
		public virtual bool Load(JNode res)
		{
			if(res == null)
			{
				return false;
			}
			int.TryParse(res.GetValue("result_code"), out m_resultCode);
			m_message = res.GetValue("message");
			return m_resultCode == RESULT_OK;
		}
	}
}
