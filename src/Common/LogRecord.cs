// Project's own (missing from the first commit), written from its caller Console:
// one console line, its text and its LogLevel (which picks the line's style).
namespace Common
{
	public class LogRecord
	{
		public LogLevel level;
		public string message;
	}
}
