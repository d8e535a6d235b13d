/*
 * Log severities ordered from Normal (0) to Critical (7).
 */
namespace Common
{
    //log等级
	public enum LogLevel
	{
		Normal = 0,
		Notice = 1,
		NoticeA = 2,
		NoticeB = 3,
		Result = 4,
		Warning = 5,
		Error = 6,
		Critical = 7
	}
}
