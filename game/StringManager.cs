/*
 * Looks up UI text by integer key in the player's system language. Awake detects the language and
 * registers every entry in a dictionary, each entry holding Korean, English, Japanese and Chinese
 * text. GetString later picks one of the four texts. GetClass returns the scene instance or
 * creates a persistent one. Unity runs Awake inside AddComponent, so the table is filled before
 * GetClass returns.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One dictionary entry: the same text in four languages, chosen by GetString.
/// </summary>
public class StringDataEx
{
	public string m_strKr;
	public string m_strEn;
	public string m_strJp;
	public string m_strCn;
}

public class StringManager : MonoBehaviour {
	
	private static StringManager s_Instance = null;
	
	/// <summary>
	/// Filled once in Awake; the field is public, so other code can add or read entries directly.
	/// </summary>
	public Dictionary<int, StringDataEx> m_dicStringDatas = new Dictionary<int, StringDataEx>();
	/// <summary>
	/// Two-letter code from GetLanguage; GetString compares it against ko, ja and zh.
	/// </summary>
	public string m_language;
	
	public static StringManager GetClass()
	{
		if( s_Instance == null )
		{
			// A scene instance is looked up first, so it is reused before a new one is made.
			s_Instance = FindObjectOfType( typeof(StringManager)) as StringManager;
		}
		
		if( s_Instance == null )
		{
		    GameObject container = new GameObject("StringManager");
		    s_Instance = container.AddComponent(typeof(StringManager)) as StringManager;
			
			// Only a created instance is kept across scene loads; an instance found in the scene
			// is left as it is.
			DontDestroyOnLoad(container);
			
			Debug.Log( "Create StringManager" );
		}

		return s_Instance;
	}
	
	void Awake () 
	{
		// Read once at wake-up; GetString uses this stored value on every call.
		m_language = GetLanguage();
		
		////////////////////////////////////////////////////////////
		// 3.0
		// Common
		AddStringData( 0, 	"골드", 					"Gold", 						"ゴールド", 					"金" );
		// Each embedded \n is a line break, and a doubled one leaves a blank line.
		AddStringData( 1, 	"\n지급이 완료 되었습니다.\n감사합니다.",			"\nThe payment has been completed.\nThank you.", 	"\n支払いが完了しました。\nありがとうございます。",				"\n支付已经完成。\n谢谢。" );	
		// ui02_
		AddStringData( 2, 	"기본공격", 				"Base Attack", 					"基本的な攻撃", 				"基本攻击" );
		AddStringData( 3, 	"공격력", 					"ATK", 							"ATK", 						"ATK" );
		AddStringData( 4, 	"체력", 					"HP", 							"HP", 						"HP" );
		AddStringData( 5, 	"무기개조", 				"Gun Renovation", 				"武器改造", 					"武器改造" );
		AddStringData( 6, 	"연사", 					"shooting", 					"撮影", 					"射击" );
		AddStringData( 7, 	"총알", 					"Bullet", 						"弾丸", 						"子弹" );
		AddStringData( 8, 	"관통", 					"Penetration", 					"貫通", 						"渗透" );
		AddStringData( 9, 	"크리티컬", 				"Critical", 					"クリティカル", 				"危急" );
		AddStringData( 10, 	"확률", 					"Rate", 						"レート", 					"率" );
		AddStringData( 11, 	"이동속도", 				"Speed", 						"Speed", 					"Speed" );
		AddStringData( 12, 	"구르기", 					"Roll", 						"転がり", 					"滚" );
		AddStringData( 13, 	"스턴 펀치", 				"Stun Punch", 					"スタンパンチ", 				"眩晕冲床" );
		AddStringData( 14, 	"쿨타임", 					"CoolTime", 					"冷却時間", 					"冷却时间" );
		AddStringData( 15, 	"초", 						"sec", 							"秒", 						"第二" );
		AddStringData( 16, 	"파워 캐논", 				"Power Cannon", 				"パワー·キャノン", 			"电炮" );
		AddStringData( 17, 	"라이트닝 사이클", 			"Lightning Cycle", 				"ライトニング·サイクル", 		"闪电周期" );
		// ui04
		AddStringData( 18, 	"골드가 부족합니다.\n\n골드를 구매하시겠습니까?",			"The gold is low.\n\nWould you like to purchase the gold?", 	"ゴールドが不足しています。\n\nゴールドを購入しますか？",				"黄金低。\n\n你想购买黄金？" );
		AddStringData( 19, 	"골드가 소모됩니다.",			"The gold is consumed.", 	"ゴールドが消費されます。",				"黄金被消耗。" );
		AddStringData( 20, 	"구입하시겠습니까?",			"Would you like to buy?", 	"購入しますか？",				"你愿意买？" );
		AddStringData( 21, 	"회",					"Count", 	"回数",				"算" );
		AddStringData( 22, 	"골드가 무료로\n\n지급되었습니다.\n\n감사합니다.",					"Gold has been\n\npaid for free.\n\nThank you.",	"ゴールドが無料で支給された。\n\nありがとうございます。",			"黄金已支付免费。\n\n谢谢。" );
		AddStringData( 23, 	"무한모드가 오픈되었습니다.",				"Infinity mode is open.",	"無限モードがオープンされました。",		"无穷远模式是开放的。" );
		AddStringData( 24, 	"타이틀 화면으로 이동하시겠습니까?",				"Are you sure you want to\n\ngo to the title screen?",	"タイトル画面に移動しますか？",		"你确定你想要去的标题画面？" );
		AddStringData( 25, 	"게임을 종료하시겠습니까?",				"Are you sure you want to\n\nquit the game?",	"ゲームを終了しますか？",		"你确定要退出游戏吗？" );
		AddStringData( 26, 	"인터넷에 연결해주세요!",				"Please connect to the Internet!",	"インターネットに接続してください！",		"请连接到互联网！" );
		AddStringData( 27, 	"알 림",				"Info",	"通 知",		"通 知" );
		AddStringData( 28, 	"블랙킹",				"Black King",	"ブラックキング",		"黑金刚" );
		AddStringData( 29, 	"잭",				"Jack",	"ジャック",		"插口" );
		AddStringData( 30, 	"라이트닝",				"Lightning",	"ライトニング",		"闪电" );
		AddStringData( 31, 	"전투시 골드 획득량이 2배 증가 합니다.",				"Twice the amount of gold\n\nacquired combat increases.",	"戦闘時金の獲得量が2倍になります",		"黄金的两次收购量增加战斗力。" );
		AddStringData( 32, 	"적들에게 강력한 전기 공격을 선사 합니다. ",				"Brings a powerful electric\n\nattack enemies.",	"敵に強力な電気攻撃をプレゼントします。",		"带来了强大的电攻击敌人。" );
		AddStringData( 33, 	"골드구매",				"Gold buying",	"ゴールドを購入",		"黄金买盘" );
		AddStringData( 34, 	"획득골드",				"Gold",	"獲得ゴールド",		"黄金收购" );
		AddStringData( 35, 	"몬스터 킬",				"Monster Kill",	"モンスターキル",		"怪物杀死" );
		AddStringData( 36, 	"플레이 시간",				"Play time",	"プレイ時間",		"播放时间" );
		AddStringData( 37, 	"최종점수",				"Score",	"スコア",		"得分" );
		AddStringData( 38, 	"진행중이던 게임이 존재합니다.\n\n이어서 하시겠습니까?",				"The game was in progress there.\n\nAre you sure\n\nyou want then?",	"進行中のゲームが存在します。\n\n続いてよろしいですか？",		"比赛正在进行中出现。\n\n你确定你想要呢？" );
	}
	
	void Start () 
	{
	}
	
	void Update () 
	{
	}
	
	/// <summary>
	/// Keys are dictionary keys, not positions, so they need not be consecutive.
	/// </summary>
	public void AddStringData(int nKey, string strKr, string strEn, string strJp, string strCn)
	{
		// The first registration of a key wins; a later call with the same key changes nothing.
		if(m_dicStringDatas.ContainsKey(nKey))
		{
		}
		else
		{
			StringDataEx sd = new StringDataEx();
			sd.m_strKr = strKr;
			sd.m_strEn = strEn;
			sd.m_strJp = strJp;
			sd.m_strCn = strCn;			
			
			m_dicStringDatas[nKey] = sd;
		}
	}
	
	public string GetString(int nKey)
	{
		// An unknown key yields an empty string rather than throwing.
		if(m_dicStringDatas.ContainsKey(nKey) == false)
		{
			return string.Empty;
		}
		
		StringDataEx sd = m_dicStringDatas[nKey];
		
		string strRtn = string.Empty;

		// Example: with m_language set to ja, GetString(0) returns the Japanese text of entry 0.
		if( m_language == "ko" )
		{
			strRtn = sd.m_strKr;
		}
		else if( m_language == "ja" )
		{
			strRtn = sd.m_strJp;
		}
		else if( m_language == "zh" )
		{
			strRtn = sd.m_strCn;
		}
		else
		{
			// Every other code lands here, including ru, so Russian systems get English.
			strRtn = sd.m_strEn;
		}
		
		return strRtn;
	}
	
	public string GetLanguage()
	{
		string strLang = string.Empty;
		// Only Korean, Japanese, Chinese and Russian are mapped; every other system language
		// becomes en.
		switch(Application.systemLanguage)
		{
		case SystemLanguage.Korean:
			strLang = "ko";
			break;
		case SystemLanguage.Japanese:
			strLang = "ja";
			break;
		case SystemLanguage.Chinese:
			strLang = "zh";
			break;
		case SystemLanguage.Russian:
			strLang = "ru";
			break;
		default :
			strLang = "en";
			break;
		}
		
		return strLang;
	}
}
