/*
 * Keeps the list of remembered login accounts in Unity PlayerPrefs and exposes it through a
 * PureMVC proxy. Accounts are stored in numbered slots from 1 up to the value under
 * "playerscount". Each slot is made of four keys, built from Constant.PrefsCfg_Key plus the slot
 * number. Reading the Accounts property reloads the whole dictionary from those slots, while
 * SavePlayerInfo moves one account to the end and rewrites the slots. The proxy also holds the
 * current login data and a second saved value, which SaveOldData and ResetLoginData assign
 * between.
 */
using System.Collections.Generic;
using PeldaVio.Comm;
using PureMVC.Patterns;
using UnityEngine;

namespace GameHall
{
    /// <summary>
    /// Holds one remembered account: its name, its plain password and its MD5 password;
    /// AccountProxy keeps these as dictionary values keyed by UserName.
    /// </summary>
    public class Account
    {
        string _username = string.Empty;
        string _psw = string.Empty;
        string _md5psw = string.Empty;
        int _rmpwd = 1;

        public Account()
        {
        }

        public Account(string name, string pwd, string md5)
        {
            _username = name;
            _psw = pwd;
            _md5psw = md5;
        }

        public string UserName
        {
            get { return _username; }
            set { _username = value; }
        }

        public string MD5PWD
        {
            get { return _md5psw; }
            set { _md5psw = value; }
        }

        public string PSW
        {
            get { return _psw; }
            set { _psw = value; }
        }
    }

    public class AccountProxy : Proxy
    {
        public const string NAME = "AccountProxy";
        private Dictionary<string, Account> _accounts = null;
        private LoginData _logindata;  // 上次手动或自动登录的数据
        private LoginData _oldData;   // 在用户手动输入登录时存当前窗口登录信息,在切换账户的时候再还原数据      
        public AccountProxy() : base(NAME)
        {
            _accounts = new Dictionary<string, Account>();
            _logindata = new LoginData(); 
            _oldData = new LoginData();
        }

        /// <summary>
        /// Loads every saved slot into the dictionary and also reports values through the ref
        /// arguments. Each slot overwrites the arguments, so they end with the last slot's values;
        /// a key missing from a slot leaves the value from the previous slot or from the caller.
        /// The result is true when that final username is not empty. With no saved count, the
        /// dictionary is left as it was and the caller's username alone decides the result.
        /// </summary>
        public bool GetPlayerInfo(ref string username, ref string pwd, ref string md5psw, ref int rm_pwd)
        {
            // 仅用于第一次显示账号列表，加载账号信息
            int count = 0;
            if (PlayerPrefs.HasKey("playerscount"))
            {
                count = PlayerPrefs.GetInt("playerscount");
            }
            if (count != 0)
            {
                _accounts.Clear();
                for (int i = 1; i <= count; i++)
                {
                    if (PlayerPrefs.HasKey(Constant.PrefsCfg_Key[0] + i.ToString()))
                    {
                        username = PlayerPrefs.GetString(Constant.PrefsCfg_Key[0] + i.ToString());
                    }
                    if (PlayerPrefs.HasKey(Constant.PrefsCfg_Key[1] + i.ToString()))
                    {
                        pwd = PlayerPrefs.GetString(Constant.PrefsCfg_Key[1] + i.ToString());
                    }
                    if (PlayerPrefs.HasKey(Constant.PrefsCfg_Key[2] + i.ToString()))
                    {
                        rm_pwd = PlayerPrefs.GetInt(Constant.PrefsCfg_Key[2] + i.ToString());
                    }
                    if (PlayerPrefs.HasKey(Constant.PrefsCfg_Key[3] + i.ToString()))
                    {
                        md5psw = PlayerPrefs.GetString(Constant.PrefsCfg_Key[3] + i.ToString());
                    }
                    // Names are stored URL-escaped by SavePlayerInfo, so they are unescaped before
                    // becoming the dictionary key; two slots holding the same name make Add throw.
                    username = WWW.UnEscapeURL(username);
                    Account account = new Account(username, pwd, md5psw);
                    _accounts.Add(username, account);
                }
            }
            return !string.IsNullOrEmpty(username);
        }

        /// <summary>用于保持存储时候用，更新用数据</summary>
        void GetPlayerInfo()
        {
            // 仅用于第一次显示账号列表，加载账号信息
            int count = 0;
            // Reads the same slots as the public overload but into locals, so results show only
            // through _accounts; the Accounts getter runs this on every read.
            if (PlayerPrefs.HasKey("playerscount"))
            {
                count = PlayerPrefs.GetInt("playerscount");
            }
            // With no saved count, the dictionary keeps whatever entries it already has.
            if (count == 0) return;
            _accounts.Clear();
            string localusername = string.Empty;
            string localpwd = string.Empty;
            string localmd5pwd = string.Empty;
            // Declared outside the loop, so a slot missing a key inherits the previous slot's
            // value.
            int localremember = 1;
            for (int i = 1; i <= count; i++)
            {
                if (PlayerPrefs.HasKey(Constant.PrefsCfg_Key[0] + i.ToString()))
                {
                    localusername = PlayerPrefs.GetString(Constant.PrefsCfg_Key[0] + i.ToString());
                }
                if (PlayerPrefs.HasKey(Constant.PrefsCfg_Key[1] + i.ToString()))
                {
                    localpwd = PlayerPrefs.GetString(Constant.PrefsCfg_Key[1] + i.ToString());
                }
                if (PlayerPrefs.HasKey(Constant.PrefsCfg_Key[2] + i.ToString()))
                {
                    localremember = PlayerPrefs.GetInt(Constant.PrefsCfg_Key[2] + i.ToString());
                }
                if (PlayerPrefs.HasKey(Constant.PrefsCfg_Key[3] + i.ToString()))
                {
                    localmd5pwd = PlayerPrefs.GetString(Constant.PrefsCfg_Key[3] + i.ToString());
                }
                localusername = WWW.UnEscapeURL(localusername);
                Account account = new Account(localusername, localpwd, localmd5pwd);
                _accounts.Add(localusername, account);                
            }
        }

        /// <summary>
        /// Moves the given account to the end of the saved order and rewrites the slots from 1
        /// upward. Example: with A and B loaded, saving A removes it, snapshots B, appends A, then
        /// writes slot 1 = B and slot 2 = A with a count of 2.
        /// </summary>
        public void SavePlayerInfo(string username, string pwd, string md5psw)
        {
            if (_accounts.ContainsKey(username))
            {
                _accounts.Remove(username);
            }
            // Taken after the removal and before the new entry is added, so the saved account is
            // written once and last.
            List<Account> datas = new List<Account>(_accounts.Values);
            Account account = new Account(username, pwd, md5psw);
            _accounts.Add(username, account);
            datas.Add(account);
            int count = 0;
            string localusername = string.Empty;
            foreach (Account acc in datas)
            {
                count++;
                // Escaped before storing; both loaders unescape it.
                localusername = WWW.EscapeURL(acc.UserName);
                PlayerPrefs.SetString(Constant.PrefsCfg_Key[0] + count.ToString(), localusername);
                // No plain password is kept on the device; a remembered login uses the MD5 key.
                PlayerPrefs.SetString(Constant.PrefsCfg_Key[1] + count.ToString(), string.Empty);
                // Every written slot is marked as remembered.
                PlayerPrefs.SetInt(Constant.PrefsCfg_Key[2] + count.ToString(), 1);
                PlayerPrefs.SetString(Constant.PrefsCfg_Key[3] + count.ToString(), acc.MD5PWD);
            }
            PlayerPrefs.SetInt("playerscount", count);
            PlayerPrefs.Save();
            // The proxy is fetched from the facade. The saved name is put into its login data, and
            // SaveOldData records that value, so a later ResetLoginData brings this account back.
            AccountProxy accountproxy = GameFacade.Instance.RetrieveProxy(AccountProxy.NAME) as AccountProxy;
            LoginData logindata = accountproxy.LoginData;
            logindata.username = username;
            accountproxy.SaveOldData();
        }

        public LoginData LoginData
        {
            get { return _logindata; }
        }

        public LoginData OldData
        {
            get
            {
                return _oldData;
            }
        }

        /// <summary>保存当前登录数据</summary>
        public void SaveOldData()
        {
            // Called at the end of SavePlayerInfo after the username is set.
            _oldData = _logindata;
        }

        /// <summary>还原当前登录数据</summary>
        public void ResetLoginData()
        {
            _logindata = _oldData;
        }

        public Dictionary<string, Account> Accounts
        {
            get
            {
                // Every read reloads from PlayerPrefs, replacing any entries not yet saved, except
                // when no count is stored.
                GetPlayerInfo();
                return _accounts;
            }
        }
    }
}
