/*
 * Enums for sex, hero actions and animation names, with HeroAction and AnmiName numbered
 * explicitly from zero.
 */
using UnityEngine;

namespace DdzBar
{
	public enum Sex{
		Man,
		Women
	}

	public enum HeroAction{
		Deauflt = 0,
		Jiaofen = 1,
		Chuai = 2,
		Baojing = 3,
		Zhadan = 4,
		Wangzha = 5,
		Shunzi = 6,
		Baopai = 7,
		Buyao = 8,
		Meishi = 9,
		GuanPai = 10,
		Fanchuai = 11,
	}
	
	public enum AnmiName{
		Idle = 0,
		chipai = 1,
		chupai = 2,
		daiji = 3,
		shengli = 4,
		shibai = 5,
		bianshen = 6,
	}
}
