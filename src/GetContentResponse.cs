/*
 * Reads a get-content reply into Contents, one Content per element of the reply's "data" array.
 */
using System.Collections.Generic;

namespace BirdCage
{
	/// <summary>
	/// Get content response.
	/// </summary>
	public class GetContentResponse : BirdCageWebResponse
	{
		public List<Content> Contents = new List<Content>();

		public GetContentResponse()
		{
		}

		public override bool Load(JNode res)
		{
			// The data is read only after the base has found a RESULT_OK code.
			if(!base.Load(res))
			{
				return false;
			}
			foreach(JNode node in res.GetChildrenOf("data"))
			{
				Contents.Add(new Content(node));
			}
			return true;
		}
	}
}
