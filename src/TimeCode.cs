/*
 * Codes that Message hands to a protocol's callbacks: a reply (Success), no reply after 1 s (TimeDelay) and none
 * after 3 s (TimeOut). None and Ok are other names some callers give to a reply, so they equal Success.
 */
public enum TimeCode
{
	Success = 0,
	None = 0,
	Ok = 0,
	TimeDelay = 1,
	TimeOut = 2,
}
