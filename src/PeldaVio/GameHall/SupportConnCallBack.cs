/*
 * Declares a callback that takes a result character and a message string.
 */
namespace PeldaVio.GameHall
{
    public delegate void SupportConnCallBack(char re_result,string msg);
}
