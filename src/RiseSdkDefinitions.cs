/// <summary>
/// The numeric values are passed as ints, so existing members must keep their numbers.
/// </summary>
public enum LANG_CODE : int {
	en=0,
	zh_CN=1,
	zh_TW=2,
	ko=3,
	ja=4,
	fr=5,
	de=6,
	ru=7,
	it=8,
	es=9,
	pt=10,
	ar=11,
}

public enum ERROR_CODE : int {
	/// <summary>
	/// Errors start at 10001 and increase by one.
	/// </summary>
	ERROR_NETWORK_INVALID=10001,
	//!< - Failure to call the service, meaning the Error Details are undefined
	ERROR_NETWORK_ERROR=10002,
	//!< - Service reply bad format
	ERROR_CONTENT_INVALID=10003,//!< - Service reply error code
	ERROR_NOT_LOGIN=10004,
}
