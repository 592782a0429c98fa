/*
 * Static URL suffixes, each starting with the server root name; QHChannel joins them to the
 * configured web server address.
 */
using UnityEngine;

public class QHUrl
{
	
	public static string WEB_SERVER_URL_ROOT_NAME = "QihooVerifyServer";
	
	/// <summary>
	/// Static initializers run in text order, so the root name must stay declared above the
	/// suffixes that format it.
	/// </summary>
	public static string WEB_GET_USER_INFO_SUFFIX_URL = string.Format( "{0}/user.php?type=get_user&token=" , WEB_SERVER_URL_ROOT_NAME );
	
	public static string WEB_PURCHASE_NOTIFY_SUFFIX_URL = string.Format("{0}/pay_callback.php",WEB_SERVER_URL_ROOT_NAME);
}
