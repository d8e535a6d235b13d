/*
 * Carries the registration form values that LoginProxy.Regist turns into a request list. Every
 * field starts as an empty string, and each constructor overwrites only its own fields.
 */
using UnityEngine;

namespace GameHall
{
    public class RegisterBody
    {
        public string account = string.Empty;

        public string pwd = string.Empty;

        public string realName = string.Empty;

        public string cardId = string.Empty;

        public string phoneNum = string.Empty;

        /// <summary>
        /// Set only by the three-argument constructor. Regist does not read it.
        /// </summary>
        public string ms5pwd = string.Empty;

        /// <summary>
        /// 构造标准的80/70平台注册
        /// </summary>
        /// <param name="ac">账号</param>
        /// <param name="pwd">密码</param>
        /// <param name="rName">真实姓名</param>
        /// <param name="cardid">身份证</param>
        /// <param name="pNum">手机号</param>
        public RegisterBody(string ac, string pwd, string rName, string cardid, string pNum)
        {
            // ms5pwd keeps its empty default.
            this.account = ac;
            this.pwd = pwd;
            this.realName = rName;
            this.cardId = cardid;
            this.phoneNum = pNum;
        }
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="ac">账号</param>
        /// <param name="pwd">密码</param>
        /// <param name="md5pwd">使用MD5加密后的字符串</param>
        public RegisterBody(string ac, string pwd, string md5pwd)
        {
            // realName, cardId and phoneNum stay empty. Regist would therefore send two empty
            // strings and leave out the phone entry.
            this.account = ac;
            this.pwd = pwd;
            this.ms5pwd = md5pwd;
        }   

       

    }
}
