// Sign-in stand-in (not QQ's or WeChat's service): plays the phone's QQ and WeChat apps and WeChat's web
// API for one stand-in account each, over plain HTTP on 127.0.0.1. Nothing is given until the client
// asks: the app step hands out a one-time code (WeChat) or a token (QQ); the API steps exchange, refresh
// and check tokens and tell the user's name, answering WeChat's error codes for anything it did not issue.
//   GET  /wechat/authorize              -> a one-time code
//   GET  /qq/authorize                  -> "openid;access_token;expires_in;pf;nickname"
//   POST /sns/oauth2/access_token       (appid, secret, code, grant_type)       -> tokens, or errcode 40029
//   POST /sns/oauth2/refresh_token      (appid, grant_type, refresh_token)      -> tokens, or errcode 40030
//   POST /sns/auth                      (access_token, openid)                  -> errcode 0, or 40003
//   POST /sns/userinfo                  (access_token, openid)                  -> openid and nickname, or 40003
// Run: SignIn.exe [port] (default 8600); one line a request goes to stdout.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace SignIn
{
    public static class Program
    {
        const string WxOpenId = "wx-standin-0001", WxName = "WeChatPlayer";
        const string QqOpenId = "qq-standin-0001", QqName = "QQPlayer";

        static readonly Random rnd = new Random();
        static readonly HashSet<string> codes = new HashSet<string>();
        static readonly HashSet<string> refreshTokens = new HashSet<string>();
        static readonly HashSet<string> accessTokens = new HashSet<string>();

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8600;
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Log("sign-in service on 127.0.0.1:" + port);
            while (true)
            {
                HttpListenerContext c = listener.GetContext();
                try
                {
                    Dictionary<string, string> f = Fields(c.Request);
                    string answer = Answer(c.Request.Url.AbsolutePath.TrimEnd('/'), f);
                    Log(c.Request.HttpMethod + " " + c.Request.Url.AbsolutePath + " -> " + answer);
                    byte[] body = Encoding.UTF8.GetBytes(answer);
                    c.Response.ContentType = answer.StartsWith("{") ? "application/json" : "text/plain";
                    c.Response.ContentLength64 = body.Length;
                    c.Response.OutputStream.Write(body, 0, body.Length);
                }
                catch (Exception e)
                {
                    Log("request failed: " + e.Message);
                    c.Response.StatusCode = 500;
                }
                c.Response.Close();
            }
        }

        static string Answer(string path, Dictionary<string, string> f)
        {
            switch (path)
            {
                case "/wechat/authorize":
                    return Issue(codes);
                case "/qq/authorize":
                    return QqOpenId + ";" + Issue(accessTokens) + ";7776000;desktop;" + QqName;
                case "/sns/oauth2/access_token":
                    if (!codes.Remove(Get(f, "code")))
                        return Error(40029, "invalid code");
                    return Tokens();
                case "/sns/oauth2/refresh_token":
                    if (!refreshTokens.Contains(Get(f, "refresh_token")))
                        return Error(40030, "invalid refresh_token");
                    return Tokens();
                case "/sns/auth":
                    return Valid(f) ? "{\"errcode\":0,\"errmsg\":\"ok\"}" : Error(40003, "invalid openid");
                case "/sns/userinfo":
                    return Valid(f) ? "{\"openid\":\"" + WxOpenId + "\",\"nickname\":\"" + WxName + "\",\"sex\":1}" : Error(40003, "invalid openid");
            }
            return Error(40066, "invalid url");
        }

        static string Tokens()
        {
            string refresh = Issue(refreshTokens);
            return "{\"access_token\":\"" + Issue(accessTokens) + "\",\"expires_in\":7200,\"refresh_token\":\"" + refresh
                + "\",\"openid\":\"" + WxOpenId + "\",\"scope\":\"snsapi_userinfo\"}";
        }

        static bool Valid(Dictionary<string, string> f)
        {
            return Get(f, "openid") == WxOpenId && accessTokens.Contains(Get(f, "access_token"));
        }

        static string Issue(HashSet<string> into)
        {
            string t = rnd.Next(100000000, 999999999).ToString("x") + rnd.Next(100000000, 999999999).ToString("x");
            into.Add(t);
            return t;
        }

        static string Error(int code, string msg)
        {
            return "{\"errcode\":" + code + ",\"errmsg\":\"" + msg + "\"}";
        }

        static string Get(Dictionary<string, string> f, string key)
        {
            string v;
            return f.TryGetValue(key, out v) ? v : string.Empty;
        }

        /// <summary>The query's fields and, for a form post, the body's.</summary>
        static Dictionary<string, string> Fields(HttpListenerRequest r)
        {
            Dictionary<string, string> f = new Dictionary<string, string>();
            string text = r.Url.Query.TrimStart('?');
            if (r.HasEntityBody)
                using (StreamReader s = new StreamReader(r.InputStream, Encoding.UTF8))
                    text += "&" + s.ReadToEnd();
            foreach (string pair in text.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    f[Uri.UnescapeDataString(pair.Substring(0, eq).Replace('+', ' '))] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
            return f;
        }

        static void Log(string line)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + line);
        }
    }
}
