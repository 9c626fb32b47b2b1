/*
 * Opens links through the platform: a mailto link with the given address and empty subject and
 * body, or a web address passed unchanged.
 */
using System.Text;
using UnityEngine;

namespace Lorvatia.UserInterface
{
	public class OpenUrl : MonoBehaviour 
	{
		public void OpenEmailUrl(string emailAddress) 
		{
			// EscapeURL encodes spaces as '+', so '+' is replaced with %20.
			string subject = WWW.EscapeURL(string.Empty).Replace("+", "%20");
			string body = WWW.EscapeURL(string.Empty).Replace("+", "%20");

			var sb = new StringBuilder();
			sb.Append("mailto:");
			sb.Append(emailAddress);
			sb.Append("?subject=");
			sb.Append(subject);
			sb.Append("&body=");
			sb.Append(body);

			Application.OpenURL(sb.ToString());
		}

		public void OpenWebUrl(string url)
		{
			Application.OpenURL(url);
		}
	}
}
