/*
 * Plain data record for one task entry, holding its ids, title, icon, reward, progress and state
 * values. gameid starts as an empty string rather than null, and goods_type starts at -1.
 */
namespace GameHall
{
    public class Task
    {
        public int task_id;
        public int task_type;
        public string task_title;
        public int task_icon_id;
        public int task_icon_vesion;
        public int room_id;
        public int ex_time;
        public string get_time;
        public int award_type;
        public int award_vale;
        public string award_aname;
        public int task_state;
        public int read_state;
        public int cur_value;
        public int max_value;
        public int shop_id;
        public int goods_id;
        public int cz_type;
        public int cz_price;
        public string gameid = string.Empty;
        public int goods_type = -1;
    }
}
