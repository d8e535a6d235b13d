/*
 * Holds one alert's fields: type id, grade, title, text, icon id and a parameter string. The
 * constructor sets all six, and each field has a read/write property. AlertCmd reads Idtype to
 * choose between urgent handling and the queue.
 */
using UnityEngine;
namespace GameHall
{
	public  class AlertEventInfo
	{
		
		public  AlertEventInfo (int itype,int grade,string title,string text,string iconid,string param)
		{
			_idtype = itype;
			_igrade = grade;
			_stitle = title;
			_stext = text;
			_icon_id = iconid;
			_sparam = param;
		}
		
		 
		private      int _idtype;          //对应popinfotext表
		
		private      int    _igrade;         // 优先级
		
		private  string      _stitle = string.Empty;
		
		private  string      _stext = string.Empty;
		
		private  string     _icon_id = string.Empty;
		//跳转参数，json格式{"gameid":2001, "id":700}
		private  string     _sparam = string.Empty;
		 
		
		/// <summary>
		/// AlertCmd compares this to MessageBoxType values cast to int.
		/// </summary>
		public int Idtype
		{
			get{ return _idtype;}
			set{ _idtype = value;}
		}
		
		public int Igrade
		{
			get{ return _igrade;}
			set{ _igrade = value;}
		}
		
		public  string Stitle
		{
			get { return _stitle;}
			set{ _stitle = value;}
		}
		
		public  string Stext
		{
			get { return _stext;}
			set{ _stext = value;}
		}
		
		public  string Icon_id
		{
			get { return _icon_id;}
			set{ _icon_id = value;}
		}
		
		/// <summary>
		/// Read and written unchanged; nothing here parses or checks the JSON.
		/// </summary>
		public  string Sparam
		{
			get { return _sparam;}
			set{ _sparam = value;}
		}
		
	}

}
