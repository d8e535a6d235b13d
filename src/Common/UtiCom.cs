/*
 * Bridges managed code to native functions linked into the iOS app itself, which the "__Internal"
 * library name selects in Unity. Each private extern is reached through a public static wrapper
 * with a near-identical name that forwards its arguments and returns the native result. Wrappers
 * taking byte arrays also pass each array's length, since the native side receives only a pointer.
 * The only shared state is a static flag that stops payment-observer registration from repeating
 * once it has succeeded.
 */
using System;
using System.Runtime.InteropServices;
namespace Common{
    public class UTICom
    {
        /// <summary>
        /// Static and never reset here, so after one successful registration every later
        /// AddPaymentObserver call skips the native call.
        /// </summary>
        private static bool haveAddPaymentObserver = false;

        /**
        * --------------------可供C#调用的oc方法-----------------
        */

        [DllImport("__Internal")]  
        private static extern bool isInstallWx();
          [DllImport("__Internal")]  
        private static extern bool isSupportApi();

		[DllImport("__Internal")]  
		private static extern void shareToWxWithWebPage(String url,String title,String des,int type,byte[] arr,int length);

		[DllImport("__Internal")]  
        private static extern void shareToWx(byte[] arr,int length,int type,byte[] thumbArr,int thumbLength);
        
        [DllImport("__Internal")]  
        private static extern void payByWx(string partnerId,string prepayId,string nonceStr,uint timeStamp,string sign);

        [DllImport("__Internal")]  
        private static extern void saveImageToAlbum(byte[] data,int length);                   
       
        [DllImport("__Internal")]  
        private static extern void openScan();
        
        [DllImport("__Internal")]  
        private static extern bool hasCameraPermission();
        
         [DllImport("__Internal")]  
        private static extern void getLocation();
        
        [DllImport("__Internal")]  
        private static extern void inAppPurchases(String price);
        
        //支付监听
        [DllImport("__Internal")]  
        private static extern void addPaymentObserver();
        //完成交易
        [DllImport("__Internal")]  
        private static extern void transactionFinish(String id);

        [DllImport("__Internal")]  
        private static extern void openSettings();
        
        [DllImport("__Internal")] 
        private static extern float getIOSVersion();
        
        [DllImport("__Internal")]  
        private static extern float getCurrentBattery();

        [DllImport("__Internal")]  
        private static extern bool hasBreakPoint();

        [DllImport("__Internal")]  
        private static extern void dialNumber(String num);

        [DllImport("__Internal")]  
        private static extern void keepScreen();

        [DllImport("__Internal")]  
        private static extern void clearKeepScreen();

        [DllImport("__Internal")]  
        private static extern String getUUID();

        [DllImport("__Internal")]  
        private static extern void openAlipay(String url);
	
	    [DllImport("__Internal")]  
        private static extern void exitios();
		
	

        /**
        * 判断本机是否安装微信
        */
        public static bool IsInstallWx () {
        	bool ret = isInstallWx();
        	return ret;
        }

        /**
        * 判断当前设备是否支持微信API
        */
         public static bool IsSupportApi () {
        	bool ret = isSupportApi();
        	return ret;
        }

        /**
        * 以 url地址、标题、描述、微信类型、缩略图
        * 通过原生client delegate 分享到微信
        * 
        */
		public static void ShareToWxWithWebPage (string url,String title,String des,int type,byte[] arr) {
			shareToWxWithWebPage(url,title,des,type,arr,arr.Length);
		}
				
		/**
        * 以 图片数据、缩略图、微信类型
        * 通过原生client delegate 分享到微信
        * 
        */
		public static void ShareToWx (byte[] arr,byte[] thumbArr,int type) {
			// Both arrays are read for their lengths, so neither may be null; the image and its
			// thumbnail travel as separate buffers with separate lengths.
			shareToWx(arr,arr.Length,type,thumbArr,thumbArr.Length);
		}

		/**
        * 通过原生client delegate 完成微信支付
        * partnerId：商家向财付通申请的商家id  
        * prepayId：预支付订单  
        * nonceStr：随机串，防重发  
        * timeStamp：时间戳，防重发  
        * sign：商家根据财付通文档填写的数据和签名
        * SDK 会自动把预支付的相关数据拼装成统一下单需要的数据
        * 
        */
		public static void PayByWx (string partnerId,string prepayId,string nonceStr,uint timeStamp,string sign) {
			// All five values pass through unchanged; nothing here checks them or builds sign, so
			// the caller supplies every field ready to use.
			payByWx(partnerId,prepayId,nonceStr,timeStamp,sign);
		}
		
		/**
        * 将一张图片保存到相册
        * 
        */
        public static void SaveImageToAlbum (byte[] data) {
			saveImageToAlbum(data,data.Length);
		}

		/**
		*	开启二维码扫描
		* 
		*/
		public static void OpenScan () {
			openScan();
		}

		public static bool HasCameraPermission () {
			return hasCameraPermission();
		}

        public static void GetLocation () {
            getLocation();
        }
        
        public static void InAppPurchases (string price) {
        	inAppPurchases(price);
        }
        
        public static void AddPaymentObserver () {
            // Example: the first call finds the flag false, registers natively, then sets the
            // flag; every later call returns here. The flag is set only after the native call
            // returns, so if that call throws, the next call tries again.
            if (haveAddPaymentObserver) {
                return;
            }
            addPaymentObserver();
            haveAddPaymentObserver = true;
        }
        
        public static void TransactionFinish (string id) {
            // The id is forwarded as given, with no check for null or empty.
            transactionFinish(id);
        }

        public static void OpenSettings () {
            openSettings();
        }

        public static float GetIOSVersion () {
           return getIOSVersion();
        }

        public static float GetCurrentBattery () {
        	return getCurrentBattery();
        }

        public static bool HasBreakPoint () {
        	return hasBreakPoint();
        }

        public static void DialNumber (string num) {
        	dialNumber(num);
        }

        public static void KeepScreen () {
        	keepScreen();
        }

        public static void ClearKeepScreen () {
        	clearKeepScreen();
        }

        public static string GetUUID () {
        	// The marshaler converts the native string result to a managed string; nothing is
        	// cached, so each call asks the native side again.
        	return getUUID();
        }

        public static void OpenAlipay (String url) {
        	openAlipay(url);
        }
		public static void ExitIos () {
        	exitios();
        }
    }

}
