/*
 * Plain holder of a table id, error code and error text.
 */
namespace GameHall
{
    public class TakeInCallBackInfo
    {
        public int tableId;
        public int errorCode;
        public string errorInfo;
    }
}
