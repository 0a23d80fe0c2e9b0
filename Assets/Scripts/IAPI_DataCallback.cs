/*
 * Something that starts loading its data and returns an RSG promise.
 */
using RSG;

public interface IAPI_DataCallback
{
	IPromise DataCallback();
}
