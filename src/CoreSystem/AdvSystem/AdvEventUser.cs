/*
 * Script-facing callbacks for a scenario engine that reads and changes save data while scenes
 * play. They cover route and affection counters, route and heroine checks, switching option-menu
 * choices on and off, recording clears and best difficulty, and unlocking, swapping and titling
 * SLG units. Most int-returning methods follow one convention: -1 lets the scene continue and 0
 * forces a stop. Shared state is _userData and UserDataSet.Save for persistent data, the _Flg and
 * _sFlg dictionaries for flags, and _stage and _cuts for the current scene. Unit unlocking runs
 * from AddSlgUnit through ChangeSlgUnit to SwitchUnit, and the "unitUnchanging" flag can cut that
 * chain short at each step.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using CoreSystem.Advance;
using DataSet;
using UnityEngine.Video;
using CoreSystem.SoundManager;

namespace CoreSystem.AdvSystem
{
	/// <summary>
	/// Every parameter named none is never read; it only gives the callback the string argument the
	/// engine passes.
	/// </summary>
	[AdvEventUserClass]
	public class AdvEventUser : AdvEventUserBase
	{
		public AdvEventUser()  { }

		/// <summary>
		/// Dictionary.Add throws if "route" is already in pam, so this must run before anything
		/// else puts that key in.
		/// </summary>
		public override void ParameterSetter(Dictionary<string, object> pam)
		{
			pam.Add( "route", _userData.gameData.route );
			base.ParameterSetter( pam );
		}

		/// <summary>
		/// Every name is still forwarded to the base class after the two special cases here,
		/// including "route" and "selectRoute".
		/// </summary>
		public override void ParameterGetter( string name, object value )
		{
			if ( name == "route" )
			{
				// Unboxing needs value to be a boxed int; a long or a string here throws
				// InvalidCastException.
				_userData.gameData.route = (int)value;
			}
			
			// セレクトルート取得の抜け道
			if ( name == "selectRoute" )
			{
				// Stored as a string in _Flg. NotPassedRoute checks only that this key exists.
				_Flg[ "selectRoute" ] = (string)value;
			}

			base.ParameterGetter( name, value );
		}

		public void SetExchange()
		{
		}



		// -----------------------
		// ----- パラメータ系 -----
		// -----------------------

		/**
		 *	法・混沌のパラメータを増加させる関数
		 *	
		 *	@param 「法のパラメータを増やしたい時は「law」」 「混沌のパラメータを増やしたい時は「chaos」」
		 *	@param パラメータの値
		 */
		public int AddPar( string param, int value )
		{
			switch ( param )
			{
				case "law":
				{
					UserDataSet.Save.gameData.law += value;
					Debug.Log( param + " = " + _userData.gameData.law );
				}
				break;
				case "chaos":
				{
					UserDataSet.Save.gameData.chaos += value;
				}
				break;
				case "love":
				{
					// In this case param is exactly "love", so the Replace leaves it as "love",
					// and the heroine is matched on her status-0 advId.
					HeroineData hd = UserDataSet.Save.heroineData.Find( a => a.SetStatusData(0).advId == param.Replace( "love_", "" ) );
					if ( hd != null )
					{
						hd.love ++;
					}
				}
				break;
			}

			return -1;
		}

		/// <summary>
		/// Like AddPar, but it also picks a sound effect. Any other non-empty param is read as
		/// "love_&lt;advId&gt;". For example, "love_f1" becomes "f1", and the heroine whose
		/// status-0 advId is "f1" gains one love.
		/// </summary>
		public int AddParam( string param, int value, bool seSwitch )
		{
			string efStr = "";
			float waitTime = 0;
			switch ( param )
			{
				case "law":
				{
					UserDataSet.Save.gameData.law += value;
					efStr = "effectaudio/ads99_paramup_law";
					waitTime = 0.0f;
				}
				break;
				case "chaos":
				{
					UserDataSet.Save.gameData.chaos += value;
					efStr = "effectaudio/ads99_paramup_chaos";
					Debug.Log( param + " = " + _userData.gameData.chaos );
					waitTime = 0.0f;
				}
				break;
				default:
				{
					// An empty param skips the heroine lookup. efStr then stays empty, as it does
					// when no heroine matches.
					if ( 0 < param.Length )
					{					
						HeroineData hd = UserDataSet.Save.heroineData.Find( a => a.SetStatusData(0).advId == param.Replace( "love_", "" ) );
						if ( hd != null )
						{
							efStr = "effectaudio/ads99_paramup_love";
							hd.love ++;
						}
					}
				}
				break;
			}

			// The sound is requested even when efStr was left empty by an unmatched or empty
			// param.
			if ( seSwitch )
			{
				SoundManager5.Instance.PlaySystem( "", efStr, waitTime );
			}

			return -1;
		}

		public int IsRMode( string none )
		{
			// Returns 0, the stop value, in recollection mode and -1 otherwise.
			return GameDataSaveSet.Instance.advDataControlUser.RecollectionMode ? 0 : -1;
		}

		/**
		 *	法・混沌route クリアチェック
		 *	
		 *	@return -1:通常進行　0:強制終了
		 */
		public int chkallroute( string none )
		{
			// Both flags are read directly and unboxed as bool, so they must already exist in
			// _Flg. The scene stops unless both are true.
			if ( !(bool)_Flg[ "clearChaos" ] ) return 0; // どっちかクリアしてなかったらストップ
			if ( !(bool)_Flg[ "clearTrue" ] ) return 0; // どっちかクリアしてなかったらストップ
			return -1;
		}

		/**
		 *	法route・混沌route未クリアチェック
		 *	
		 *	@param 法route:"2", 混沌route:"3", 真route:"99"
		 *	@return -1:通常進行　0:強制終了
		 */
		public int NotPassedRoute( string route )
		{
			// Both paths return -1, so the scene always continues and route is never read.
			if ( !( _Flg.ContainsKey( "selectRoute" ) ) ) return -1;
			return -1;
		}

		/// <summary>
		/// Each name maps to a fixed index in the save heroine list and stops the scene when that
		/// heroine has not joined. "HERO" stops only when none of indices 2, 3 and 4 has joined.
		/// "ERESHKIGA" is reversed and stops when index 16 has joined. Unknown names continue.
		/// </summary>
		public int ChkHeroine( string heroine )
		{
			switch (heroine)
			{
				case "ISHTAR_LAW":
					if ( !UserDataSet.Save.heroineData[1].joinedAdv ) return 0;
					break;
				case "ISHTAR_CHAOS":
					if ( !UserDataSet.Save.heroineData[32].joinedAdv ) return 0;
					break;
				case "URSULA_LAW":
					if ( !UserDataSet.Save.heroineData[2].joinedAdv ) return 0;
					break;
				case "URSULA_CHAOS":
					if ( !UserDataSet.Save.heroineData[34].joinedAdv ) return 0;
					break;
				case "MYSTARIA_LAW":
					if ( !UserDataSet.Save.heroineData[3].joinedAdv ) return 0;
					break;
				case "MYSTARIA_CHAOS":
					if ( !UserDataSet.Save.heroineData[36].joinedAdv ) return 0;
					break;
				case "HIMIKA_LAW":
					if ( !UserDataSet.Save.heroineData[4].joinedAdv ) return 0;
					break;
				case "HIMIKA_CHAOS":
					if ( !UserDataSet.Save.heroineData[38].joinedAdv ) return 0;
					break;
				case "HERO":
					if ( !UserDataSet.Save.heroineData[2].joinedAdv && !UserDataSet.Save.heroineData[3].joinedAdv && !UserDataSet.Save.heroineData[4].joinedAdv ) return 0;
					break;
				case "TURIN_LAW":
					if ( !UserDataSet.Save.heroineData[8].joinedAdv ) return 0;
					break;
				case "IZAYOI_LAW":
					if ( !UserDataSet.Save.heroineData[9].joinedAdv ) return 0;
					break;
				case "ENIAI_LAW":
					if ( !UserDataSet.Save.heroineData[11].joinedAdv ) return 0;
					break;
				case "ARANEA_LAW":
					if ( !UserDataSet.Save.heroineData[25].joinedAdv ) return 0;
					break;
				case "ERESHKIGA":
					if ( UserDataSet.Save.heroineData[16].joinedAdv ) return 0; // 仲間になっている場合に止める
					break;
				default:
				break;
			}
			return -1;
		}

		/// <summary>
		/// Here 0 means the current route matches: route 1 for "law" and 2 for "chaos". Any other
		/// name returns -1.
		/// </summary>
		public int IsRoute( string route )
		{
			switch (route)
			{
				case "law":
					if (_userData.gameData.route == 1 ) return 0;
					break;
				case "chaos":
					if (_userData.gameData.route == 2 ) return 0;
					break;
				default:
					break;
			}
			return -1;
		}

		// Sceneログに指定シーンの情報があれば
		public bool checkSceneLog( string t )
		{
			// Delegates to the default node event class, which holds the scene log.
			return RootManager.DefaultNodeEventClass.checkSceneLog( t );
		}
		







		// ------------------------------
		// ----- オプションメニュー系 -----
		// ------------------------------

		/**
		 *	オプションセレクターの活性を切り替える
		 *	
		 *	@param string param : 選択された項目(abcdefghijkl)
		 */
		public int ConfigAdvSelect( string param )
		{
			// Nothing is changed in recollection mode.
			if ( GameDataSaveSet.Instance.advDataControlUser.RecollectionMode ) return -1;

			// The scene is chosen by its file name without the ".xml" extension, so
			// "ocontinue.xml" picks the first case.
			switch ( _cuts.fileName.Replace( ".xml", "" ) )
			{
				// CONTINUE
				case "ocontinue":
				{
					// Letters map to heroine indices: a–e to 0–4, f–j to 5–9, l to 11 and r to 15.
					// Only "a" skips re-enabling the two selectors first, so it can only disable
					// them.
					if ( param == "a" )
					{
						if(UserDataSet.Save.heroineData[0].lockModeInt == 0)
						{
							OpenAdvSelecter( false, 1, "" );
							OpenAdvSelecter( false, 2, "" );
						}
						if(UserDataSet.Save.heroineData[0].lockModeInt == 1)
						{
							OpenAdvSelecter( false, 2, "" );
						}
						if(UserDataSet.Save.heroineData[0].lockModeInt == 2)
						{
							OpenAdvSelecter( false, 1, "" );
						}
					}
					// Both selectors are switched on, then lockModeInt takes some away: 0 disables
					// both, 1 disables selector 2 and 2 disables selector 1. Any other value
					// leaves both on. For example, with "c" and heroineData[2].lockModeInt == 1,
					// selector 1 stays on and selector 2 is off.
					if ( param == "b" )
					{
						OpenAdvSelecter( true, 1, "" );
						OpenAdvSelecter( true, 2, "" );

						if(UserDataSet.Save.heroineData[1].lockModeInt == 0)
						{
							OpenAdvSelecter( false, 1, "" );
							OpenAdvSelecter( false, 2, "" );
						}
						if(UserDataSet.Save.heroineData[1].lockModeInt == 1)
						{
							OpenAdvSelecter( false, 2, "" );
						}
						if(UserDataSet.Save.heroineData[1].lockModeInt == 2)
						{
							OpenAdvSelecter( false, 1, "" );
						}
					}
					if ( param == "c" )
					{
						OpenAdvSelecter( true, 1, "" );
						OpenAdvSelecter( true, 2, "" );

						if(UserDataSet.Save.heroineData[2].lockModeInt == 0)
						{
							OpenAdvSelecter( false, 1, "" );
							OpenAdvSelecter( false, 2, "" );
						}
						if(UserDataSet.Save.heroineData[2].lockModeInt == 1)
						{
							OpenAdvSelecter( false, 2, "" );
						}
						if(UserDataSet.Save.heroineData[2].lockModeInt == 2)
						{
							OpenAdvSelecter( false, 1, "" );
						}
					}
					if ( param == "d" )
					{
						OpenAdvSelecter( true, 1, "" );
						OpenAdvSelecter( true, 2, "" );

						if(UserDataSet.Save.heroineData[3].lockModeInt == 0)
						{
							OpenAdvSelecter( false, 1, "" );
							OpenAdvSelecter( false, 2, "" );
						}
						if(UserDataSet.Save.heroineData[3].lockModeInt == 1)
						{
							OpenAdvSelecter( false, 2, "" );
						}
						if(UserDataSet.Save.heroineData[3].lockModeInt == 2)
						{
							OpenAdvSelecter( false, 1, "" );
						}
					}
					if ( param == "e" )
					{
						OpenAdvSelecter( true, 1, "" );
						OpenAdvSelecter( true, 2, "" );

						if(UserDataSet.Save.heroineData[4].lockModeInt == 0)
						{
							OpenAdvSelecter( false, 1, "" );
							OpenAdvSelecter( false, 2, "" );
						}
						if(UserDataSet.Save.heroineData[4].lockModeInt == 1)
						{
							OpenAdvSelecter( false, 2, "" );
						}
						if(UserDataSet.Save.heroineData[4].lockModeInt == 2)
						{
							OpenAdvSelecter( false, 1, "" );
						}
					}
					// Entries from f onward use a single selector, which is disabled only when
					// lockModeInt is 0.
					if ( param == "f" )
					{
						OpenAdvSelecter( true, 1, "" );
						if(UserDataSet.Save.heroineData[5].lockModeInt == 0)
						{
							OpenAdvSelecter( false, 1, "" );
						}
					}
					if ( param == "g" )
					{
						OpenAdvSelecter( true, 1, "" );
						if(UserDataSet.Save.heroineData[6].lockModeInt == 0)
						{
							OpenAdvSelecter( false, 1, "" );
						}
					}
					if ( param == "h" )
					{
						OpenAdvSelecter( true, 1, "" );
						if(UserDataSet.Save.heroineData[7].lockModeInt == 0)
						{
							OpenAdvSelecter( false, 1, "" );
						}
					}
					if ( param == "i" )
					{
						OpenAdvSelecter( true, 1, "" );
						if(UserDataSet.Save.heroineData[8].lockModeInt == 0)
						{
							OpenAdvSelecter( false, 1, "" );
						}
					}
					if ( param == "j" )
					{
						OpenAdvSelecter( true, 1, "" );
						if(UserDataSet.Save.heroineData[9].lockModeInt == 0)
						{
							OpenAdvSelecter( false, 1, "" );
						}
					}
					if ( param == "l" )
					{
						OpenAdvSelecter( true, 1, "" );
						if(UserDataSet.Save.heroineData[11].lockModeInt == 0)
						{
							OpenAdvSelecter( false, 1, "" );
						}
					}
					if ( param == "r" )
					{
						OpenAdvSelecter( true, 1, "" );
						if(UserDataSet.Save.heroineData[15].lockModeInt == 0)
						{
							OpenAdvSelecter( false, 1, "" );
						}
					}
				}
				break;

				// CONTINUE DEUS
				case "ocontinuedeus":
				{
					// Same letter-to-index mapping and enable/disable rules as the ocontinue case.
					if ( param == "a" )
					{
						if(UserDataSet.Save.heroineData[0].lockModeInt == 0)
						{
							OpenAdvSelecter( false, 1, "" );
							OpenAdvSelecter( false, 2, "" );
						}
						if(UserDataSet.Save.heroineData[0].lockModeInt == 1)
						{
							OpenAdvSelecter( false, 2, "" );
						}
						if(UserDataSet.Save.heroineData[0].lockModeInt == 2)
						{
							OpenAdvSelecter( false, 1, "" );
						}
					}
					if ( param == "b" )
					{
						OpenAdvSelecter( true, 1, "" );
						OpenAdvSelecter( true, 2, "" );

						if(UserDataSet.Save.heroineData[1].lockModeInt == 0)
						{
							OpenAdvSelecter( false, 1, "" );
							OpenAdvSelecter( false, 2, "" );
						}
						if(UserDataSet.Save.heroineData[1].lockModeInt == 1)
						{
							OpenAdvSelecter( false, 2, "" );
						}
						if(UserDataSet.Save.heroineData[1].lockModeInt == 2)
						{
							OpenAdvSelecter( false, 1, "" );
						}
					}
					if ( param == "c" )
					{
						OpenAdvSelecter( true, 1, "" );
						OpenAdvSelecter( true, 2, "" );

						if(UserDataSet.Save.heroineData[2].lockModeInt == 0)
						{
							OpenAdvSelecter( false, 1, "" );
							OpenAdvSelecter( false, 2, "" );
						}
						if(UserDataSet.Save.heroineData[2].lockModeInt == 1)
						{
							OpenAdvSelecter( false, 2, "" );
						}
						if(UserDataSet.Save.heroineData[2].lockModeInt == 2)
						{
							OpenAdvSelecter( false, 1, "" );
						}
					}
					if ( param == "d" )
					{
						OpenAdvSelecter( true, 1, "" );
						OpenAdvSelecter( true, 2, "" );

						if(UserDataSet.Save.heroineData[3].lockModeInt == 0)
						{
							OpenAdvSelecter( false, 1, "" );
							OpenAdvSelecter( false, 2, "" );
						}
						if(UserDataSet.Save.heroineData[3].lockModeInt == 1)
						{
							OpenAdvSelecter( false, 2, "" );
						}
						if(UserDataSet.Save.heroineData[3].lockModeInt == 2)
						{
							OpenAdvSelecter( false, 1, "" );
						}
					}
					if ( param == "e" )
					{
						OpenAdvSelecter( true, 1, "" );
						OpenAdvSelecter( true, 2, "" );

						if(UserDataSet.Save.heroineData[4].lockModeInt == 0)
						{
							OpenAdvSelecter( false, 1, "" );
							OpenAdvSelecter( false, 2, "" );
						}
						if(UserDataSet.Save.heroineData[4].lockModeInt == 1)
						{
							OpenAdvSelecter( false, 2, "" );
						}
						if(UserDataSet.Save.heroineData[4].lockModeInt == 2)
						{
							OpenAdvSelecter( false, 1, "" );
						}
					}
					if ( param == "f" )
					{
						OpenAdvSelecter( true, 1, "" );
						if(UserDataSet.Save.heroineData[5].lockModeInt == 0)
						{
							OpenAdvSelecter( false, 1, "" );
						}
					}
					if ( param == "g" )
					{
						OpenAdvSelecter( true, 1, "" );
						if(UserDataSet.Save.heroineData[6].lockModeInt == 0)
						{
							OpenAdvSelecter( false, 1, "" );
						}
					}
					if ( param == "h" )
					{
						OpenAdvSelecter( true, 1, "" );
						if(UserDataSet.Save.heroineData[7].lockModeInt == 0)
						{
							OpenAdvSelecter( false, 1, "" );
						}
					}
					if ( param == "i" )
					{
						OpenAdvSelecter( true, 1, "" );
						if(UserDataSet.Save.heroineData[8].lockModeInt == 0)
						{
							OpenAdvSelecter( false, 1, "" );
						}
					}
					if ( param == "j" )
					{
						OpenAdvSelecter( true, 1, "" );
						if(UserDataSet.Save.heroineData[9].lockModeInt == 0)
						{
							OpenAdvSelecter( false, 1, "" );
						}
					}
					if ( param == "l" )
					{
						OpenAdvSelecter( true, 1, "" );
						if(UserDataSet.Save.heroineData[11].lockModeInt == 0)
						{
							OpenAdvSelecter( false, 1, "" );
						}
					}
					if ( param == "r" )
					{
						OpenAdvSelecter( true, 1, "" );
						if(UserDataSet.Save.heroineData[15].lockModeInt == 0)
						{
							OpenAdvSelecter( false, 1, "" );
						}
					}
				}
				break;

				// SYSTEM MENU
				case "osystem":
				{
					// Practiceモード解放
					if ( param == "a" && _userData.gameData.clear == 0 ) OpenAdvSelecter( false, 1, "" );

					// 針虎伝承間の解放
					if ( param == "r" && _Flg.ContainsKey( "clearLaw" ) && !(bool)_Flg["clearLaw"] ) OpenAdvSelecter( false, 1, "" );

					// 難易度セレクター
					int cnt = 0;
					// cnt tracks each choice's position, which is compared with the stored
					// difficulty. The matching choice is enabled and named in the window. Other
					// choices at positions 4 and 5 are disabled, and the rest keep their state.
					// For example, with difficulty 2, select[2] is enabled and select[4] and
					// select[5] are off. With difficulty 4, select[4] stays enabled.
					foreach( ViewSelectData select in _stage.select )
					{
						if ( cnt == _userData.gameData.difficulty )
						{
							select.enable = true;
							_stage.window.text = "現在の難易度は" + select.text + "です。";
						}
						else
						{
							if ( cnt == 4 ) select.enable = false;
							// UNKNOWNは受け付けない
							if ( cnt == 5 ) select.enable = false;
						}
						cnt ++;
					}
				}
				break;

				default:
					break;
			}
			return -1;
		}

		// ----------- メソッド -----------

		public void OpenAdvSelecter( bool flg, int target, string text )
		{
			// The selector list is touched only when the stage shows selections. target indexes
			// that list directly, so it must be within its range.
			if ( _stage.select_enable )
			{
				_stage.select[ target ].enable = flg;
				// Disabling any choice also hides the face image.
				if ( !flg ) _stage.window.faceimage_enable = false;
			}

			// The speaker name is cleared on every call. The text is replaced only when a
			// non-empty one is given; every call in this class passes "", so the window text is
			// kept.
			_stage.window.name = "";
			if ( 0 < text.Length ) _stage.window.text = text;
		}

		/** 特定の動画でしか発生しない処理
		 *	ユニークコンディション関数（Unique Condition）
		 *	
		 *	@param 各シーンごとにそれに対応した引数を送る
		 *	@return -1 : return
		 *	@return 0 : 強制ストップ
		 */
		public int UniqueCondition( string param )
		{
			// Each case checks only the scene named by the current file, and any other scene
			// continues with -1.
			switch ( _cuts.fileName.Replace( ".xml", "" ) )
			{
				//------ s0000 ------
				// プラクティスモードでタイトルメニュー権を取る
				case "s0000":
				{
					// Stops while no clear has been recorded. SetClearData increments this
					// counter.
					if ( _userData.gameData.clear == 0 ) return 0;		
				}
				break;

				//------ s0205_1 ------
				case "s0205_1":
				{
					// s0205_1 and s0305_2 each stop if the other is already in the scene log, so
					// at most one of the pair triggers.
					if ( checkSceneLog( "s0305_2" ) ) return 0;
				}
				break;





				//------ s0305_2 ------
				case "s0305_2":
				{
					if ( checkSceneLog( "s0205_1" ) ) return 0;
				}
				break;




				//------ s0505_9 ------
				case "s0505_9":
				{
					// Param "0" and "1" each need a different earlier scene in the log. Any other
					// param passes.
					if ( param == "0" )
						if ( !checkSceneLog( "xr11_0" ) ) return 0; // 先に玲と合っていなければ発動しない
					if ( param == "1" )
						if ( !checkSceneLog( "xc52_0" ) ) return 0; // 先にお姉さまと合っていなければ発動しない
				}
				break;




				//------ s0603_9 ------
				case "s0603_9":
				{
					// Stops unless all three of heroines 34, 36 and 38 have joined.
					if ( !UserDataSet.Save.heroineData[34].joinedAdv || !UserDataSet.Save.heroineData[36].joinedAdv || !UserDataSet.Save.heroineData[38].joinedAdv ) return 0;
				}
				break;




				//------ ocontinue ------
				case "ocontinue":
				{
					// Params 0 and 1 test the route. Params 2–8 test lockModeInt == 0 for heroines
					// 5, 6, 7, 8, 9, 11 and 15, the same heroines as letters f–r in
					// ConfigAdvSelect.
					if ( param == "0" && _userData.gameData.route ==  4 ) return 0;
					if ( param == "1" && _userData.gameData.route ==  0 ) return 0;
					if(param == "2" && UserDataSet.Save.heroineData[5].lockModeInt == 0) return 0;
					if(param == "3" && UserDataSet.Save.heroineData[6].lockModeInt == 0) return 0;
					if(param == "4" && UserDataSet.Save.heroineData[7].lockModeInt == 0) return 0;
					if(param == "5" && UserDataSet.Save.heroineData[8].lockModeInt == 0) return 0;
					if(param == "6" && UserDataSet.Save.heroineData[9].lockModeInt == 0) return 0;
					if(param == "7" && UserDataSet.Save.heroineData[11].lockModeInt == 0) return 0;
					if(param == "8" && UserDataSet.Save.heroineData[15].lockModeInt == 0) return 0;
				}
				break;

				//------ ocontinuedeus ------
				case "ocontinuedeus":
				{
					if ( param == "0" && _userData.gameData.route ==  4 ) return 0;
					// The only difference from ocontinue is that param "1" stops on route 5
					// instead of route 0.
					if ( param == "1" && _userData.gameData.route ==  5 ) return 0;
					if ( param == "2" && UserDataSet.Save.heroineData[5].lockModeInt == 0 ) return 0;
					if ( param == "3" && UserDataSet.Save.heroineData[6].lockModeInt == 0 ) return 0;
					if ( param == "4" && UserDataSet.Save.heroineData[7].lockModeInt == 0 ) return 0;
					if ( param == "5" && UserDataSet.Save.heroineData[8].lockModeInt == 0 ) return 0;
					if ( param == "6" && UserDataSet.Save.heroineData[9].lockModeInt == 0 ) return 0;
					if ( param == "7" && UserDataSet.Save.heroineData[11].lockModeInt == 0 ) return 0;
					if(param == "8" && UserDataSet.Save.heroineData[15].lockModeInt == 0) return 0;
				}
				break;






				//------ osystem ------
				case "osystem":
				{
					// Param "0" stops at difficulty 4 or above, the positions that ConfigAdvSelect
					// disables for other difficulties.
					if ( param == "0" && 4 <= _userData.gameData.difficulty ) return 0; //オメガ
					if ( param == "1" && _userData.gameData.gameMode == 1 ) return 0; //プラクティス

					// 「DEUS EX MACHINA MODE」
					if ( param == "a" && UserDataSet.Save.heroineData[0].lockModeInt != 1 && UserDataSet.Save.heroineData[0].lockModeInt != 3) return 0;

					// 「PHANTOM DARK SIDE MODE」
					if ( param == "b" && _Flg.ContainsKey( "clearTrue" ) && !(bool)_Flg[ "clearTrue" ] ) return 0;

					// コンティニュー
					if ( param == "c" && UserDataSet.Save.heroineData[2].lockModeInt != 1 && UserDataSet.Save.heroineData[2].lockModeInt != 3 ) return 0;							// ウルスラ法
					// From here on each letter maps to the same heroine index as in
					// ConfigAdvSelect. Entries c–e also accept lockModeInt 3; the others need
					// exactly 1.
					if ( param == "d" && UserDataSet.Save.heroineData[3].lockModeInt != 1 && UserDataSet.Save.heroineData[3].lockModeInt != 3) return 0;							// ミステリ法
					if ( param == "e" && UserDataSet.Save.heroineData[4].lockModeInt != 1 && UserDataSet.Save.heroineData[4].lockModeInt != 3) return 0;							// キバ法
					if ( param == "f" && UserDataSet.Save.heroineData[5].lockModeInt != 1 ) return 0;														// ドゥーサ
					if ( param == "g" && UserDataSet.Save.heroineData[6].lockModeInt != 1 ) return 0;														// メアリ
					if ( param == "h" && UserDataSet.Save.heroineData[7].lockModeInt != 1 ) return 0;														// ジン
					if ( param == "i" && UserDataSet.Save.heroineData[8].lockModeInt != 1 ) return 0;														// トゥーリン
					if ( param == "j" && UserDataSet.Save.heroineData[9].lockModeInt != 1 ) return 0;														// イザヨイ
					if ( param == "l" && UserDataSet.Save.heroineData[11].lockModeInt != 1 ) return 0;														// エニアイ
					if ( param == "r" && UserDataSet.Save.heroineData[15].lockModeInt != 1 ) return 0;														// シャヘル
				}
				break;




				default:
					break;
			}
			return -1;
		}

		/**
		 *	法・混沌をクリアしたかチェックし、条件をクリアしていれば
		 */
		public void ChkAllRoute()
		{
			// Both keys must exist or nothing happens. On the clearTrue flag only its presence is
			// checked, and its value is not read.
			bool Flg = false;
			if ( !( _Flg.ContainsKey( "clearChaos" ) ) ) return;
			if ( !( _Flg.ContainsKey( "clearTrue" ) ) ) return;

			// Only routes 1 and 3 go on. Any other route returns without unlocking anything.
			switch ( _userData.gameData.route )
			{
				case 1:
				Flg =  (bool)_Flg[ "clearChaos" ];
				break;
				
				case 3:
				Flg =  (bool)_Flg[ "clearChaos" ];
				break;
				
				default:
				return;
			}

			if ( Flg )
			{
				// Unit "q" is unlocked only when the chaos route has been cleared.
				AddSlgUnit( "q" );
			}
		}

		// 好感度がしかるべき値になったらユニットを解放する
		public void changechara( string unitAdvId )
		{
			// Per-unit thresholds: 8 for f1, g1 and h1, and 6 for i1, j1, l1 and r1; any other id
			// joins at love 7 or more.
			HeroineData hd = _userData.heroineData.Find( a => a.advId == unitAdvId );
			// A heroine with this advId must exist in _userData. If none does, hd is null and
			// reading hd.love throws.
			switch ( unitAdvId )
			{
				// ウルスラ
				case "f1":
				if ( 8 <= hd.love )
				AddSlgUnit( unitAdvId );
				break;
				// ミステリア
				case "g1":
				if ( 8 <= hd.love )
				AddSlgUnit( unitAdvId );
				break;
				// ジン
				case "h1":
				if ( 8 <= hd.love )
				AddSlgUnit( unitAdvId );
				break;
				// トゥーリン
				case "i1":
				if ( 6 <= hd.love )
				AddSlgUnit( unitAdvId );
				break;
				// イザヨイ
				case "j1":
				if ( 6 <= hd.love )
				AddSlgUnit( unitAdvId );
				break;
				// エニアイ
				case "l1":
				if ( 6 <= hd.love )
				AddSlgUnit( unitAdvId );
				break;
				// グリューネ
				case "r1":
				if ( 6 <= hd.love )
				AddSlgUnit( unitAdvId );
				break;
				default:
				if ( 7 <= hd.love )
				AddSlgUnit( unitAdvId );
				break;
			}

		}

		// 難易度の変更権を取る
		public int setDifficulty( int level )
		{
			// Choosing the same level again keeps difficulty2. Only a change of level resets it to
			// 0.
			if ( _userData.gameData.difficulty != level )
			{
				_userData.gameData.difficulty = level;
				// Berserker難易度をリセット
				_userData.gameData.difficulty2 = 0; 
			}
			return -1;
		}

		public int SetClearData( string none )
		{

			// Route 1, 2 or 3 sets a flag in both _Flg and the sys-prefixed _sFlg entry. Any other
			// route sets no flag but still counts a clear.
			switch ( _userData.gameData.route )
			{
				case 1: // 法ルート
					_Flg[ "clearLaw" ] = true;
					_sFlg[ "sysClearLaw" ] = true;
					break;
				case 2: // 混沌ルート
					_Flg[ "clearChaos" ] = true;
					_sFlg[ "sysClearChaos" ] = true;
					break;
				case 3: // 真ルート
					_Flg[ "clearTrue" ] = true;
					_sFlg[ "sysClearTrue" ] = true;
					
					// 真ルートクリアで法も解放する
					_Flg[ "clearLaw" ] = true;
					_sFlg[ "sysClearLaw" ] = true;
					break;
			}

			// This counter gates the practice-mode checks (clear == 0) in ConfigAdvSelect and
			// UniqueCondition.
			_userData.gameData.clear ++;

			return -1;
		}

		public int SetClearDiff( string none )
		{
			// Only routes 0–3 record a difficulty. Any other route returns at once.
			switch ( _userData.gameData.route )
			{
				case 0:
				case 1:
				case 2:
				case 3:
				break;
				default:
				return -1;
			}

			// 難易度保存
			if ( !_Flg.ContainsKey( "clearMaxDiff" ) )
				_Flg[ "clearMaxDiff" ] = 0;
			// Each entry keeps a running maximum. For example, with a stored value of 2,
			// difficulty 3 raises it to 3 and difficulty 1 leaves it at 2. Missing keys are first
			// seeded with a boxed int 0 so that the (int) unboxing works.
			if ( (int)_Flg[ "clearMaxDiff" ] < _userData.gameData.difficulty ) // difficultyはAdv上で入手した難易度
				_Flg[ "clearMaxDiff" ] = _userData.gameData.difficulty;

			if ( !_Flg.ContainsKey( "clearMaxBerserk" ) )
				_Flg[ "clearMaxBerserk" ] = 0;
			if ( (int)_Flg[ "clearMaxBerserk" ] < _userData.gameData.difficulty2 )
				_Flg[ "clearMaxBerserk" ] = _userData.gameData.difficulty2;


			if ( !_sFlg.ContainsKey( "sysClearMaxDiff" ) )
				_sFlg[ "sysClearMaxDiff" ] = 0;
			if ( (int)_sFlg[ "sysClearMaxDiff" ] < _userData.gameData.difficulty )
				_sFlg[ "sysClearMaxDiff" ] = _userData.gameData.difficulty;

			if ( !_sFlg.ContainsKey( "sysClearMaxBerserk" ) )
				_sFlg[ "sysClearMaxBerserk" ] = 0;
			if ( (int)_sFlg[ "sysClearMaxBerserk" ] < _userData.gameData.difficulty2 )
				_sFlg[ "sysClearMaxBerserk" ] = _userData.gameData.difficulty2;

			return -1;
		}

		// SLGユニット解放
		public void AddSlgUnit( string unitAdvId )
		{
			// The unit is looked up in the master heroine table by advId; an unknown id changes
			// nothing.
			var hdls = LDHeroineDataSet.Instance;
			var addUnitHds = hdls.Find( a => a.advId == unitAdvId );
			if ( addUnitHds == null ) return;

			// 仲間になっていると判定するフラグを立てる
			HeroineData hd = _userData.heroineData.Find( a => a.advId == unitAdvId );
			// The joined flag is set before any early return, so it is recorded even when the unit
			// is not placed.
			if ( hd != null ) hd.joinedAdv = true;

			// With the swap system on, only Sub-type units go on to be placed.
			if ( _Flg.ContainsKey( "unitUnchanging" ) && (bool)_Flg[ "unitUnchanging" ] && addUnitHds.type != (int)UnitType.Sub ) return; // 転生ON・OFFシステム

			// あとから解放しようとしているタレントがplayerのなかにいる
			UnitData ud = _userData.unitData.player.Find( a => a.unitDatas.id == addUnitHds.unitId );

			// The player unit is matched on unitDatas.id. If there is none, only the joined flag
			// has changed.
			if ( ud == null ) return;

			// 同じoriginを持つ、前の周回までに仲間になったユニットを探す
			List<HeroineData> heroineData = _userData.heroineData.GetHeroine(false);
			// The same-origin entry is taken first from the GetHeroine(false) list; failing that,
			// from the root heroine with a negative mother.
			HeroineData originData = heroineData.Find(a => a.origin == addUnitHds.origin );
			if ( originData == null )
			{
				originData = _userData.heroineData.Find( a => a.origin == addUnitHds.origin && a.mother < 0 );
			}


			// 同じorigin持ちのキャラを全部持ってくる
			if ( originData != null )
			{
				var typeUnitData = hdls.FindAll( a => a.origin == addUnitHds.origin && a.unitId != addUnitHds.unitId );
				// Variants exist when another master entry shares the origin but has a different
				// unitId.
				if ( 0 < typeUnitData.Count ) // 枝分かれ有りの場合のみ実行
				{
					if ( originData.advId != addUnitHds.advId )
					{
						// IndexOf gives this variant's position in the exchange list, or -1 when
						// it is absent.
						originData.status = addUnitHds.exchange.IndexOf( addUnitHds.index ); 
					}
					// 枝分かれしたもとになる方の unitId
					UnitData beforeUd = new UnitData();
					// The first same-origin unit already released, neither Null nor OtherUnit, is
					// replaced by this one through ChangeSlgUnit.
					foreach( HeroineDataSet hds in typeUnitData ) // origin に対応する unit が全部出てくる
					{
						beforeUd = _userData.unitData.player.Find(x => x.id == hds.unitId);
						// 「解放されている」かつ「unitId一致」
						if ( beforeUd != null && beforeUd.release != (int)UnitAvailability.Null && beforeUd.release != (int)UnitAvailability.OtherUnit )
						{
							ChangeSlgUnit( beforeUd, ud );
							return; // 最後に return しているので以降の処理は行われない
						}
					}
				}
			}


			// 枝分かれがないか、枝分かれしたもとになる方が解放されていなかった場合
			if ( ud.standby == (int)UnitStandbyStatus.Null || ud.release == (int)UnitAvailability.OtherUnit )
			{
				// 入手した時に呼び出し、経験値以外一度にすんなりSETできる
				if ( ud.release == (int)UnitAvailability.Null )
				{
					// A unit never released catches up to the highest exp among units sharing the
					// origin of advId "a". For example, with exps 1200 and 800 there, a unit at
					// 500 rises to 1200, and one at 1500 keeps it.
					int maxExp = 0;
					int currentExp = 0;
					var shinOriginHds = hdls.Find(a => a.advId == "a");
					var shinHds = hdls.FindAll( a => a.origin == shinOriginHds.origin );
					if ( 0 < shinHds.Count )
					{
						UnitData shinUd = new UnitData();
						foreach( HeroineDataSet hds in shinHds )
						{
							shinUd = _userData.unitData.player.Find( x => x.unitDatas.id == hds.unitId );
							if ( shinUd != null )
							{
								currentExp = shinUd.levelData.exp ; // maxExp と比較
								if ( maxExp < currentExp )
								{
									maxExp = currentExp;
								}
							}
						}
					}
					if ( ud.levelData.exp < maxExp )
					{
						ud.levelData.exp = maxExp;
					}

				}
				// SLGユニットに出現させる
				ud.standby = (int)UnitStandbyStatus.Standby;
				ud.release = (int)UnitAvailability.Exist;
				// The stats are recomputed after standby and release change.
				ud.GetStatusRefresh(ud.dominion);
			}

			return;
		}

		// ユニットの差し替え
		public void ChangeSlgUnit( UnitData beforeUd, UnitData afterUd )
		{
			// Null units, or a unit swapped with itself, change nothing.
			if ( beforeUd == null || afterUd == null ) return;
			if ( beforeUd.id == afterUd.id ) return;

			// 枝分かれ設定OFFだったら
			if ( _Flg.ContainsKey( "unitUnchanging" ) && (bool)_Flg[ "unitUnchanging" ] )
			{
				// With the swap system on, the new unit is only marked OtherUnit and no data is
				// swapped.
				afterUd.release = (int)UnitAvailability.OtherUnit;
				return;
			}

			Debug.Log( "cahgeSlgUnit:" + beforeUd.unique + "⇒" + afterUd.unique ); //改変元⇒改変先

			// 改変前と改変後のデータをスワップ
			SwitchUnit( beforeUd.index, afterUd.index );

			// 枝分かれしたもとになる方を「残ってるだけのキャラ」にする
			beforeUd.standby = (int)UnitStandbyStatus.Standby;
			// The old variant stays on standby but counts as OtherUnit, so the released-unit
			// checks skip it from now on.
			beforeUd.release = (int)UnitAvailability.OtherUnit;
		}

		// ユニットの差し替え
		private void SwitchUnit( int suidx, int duidx )
		{
			// 確認
			UnitData fud = _userData.unitData.player.Find(a => a.index == suidx);
			// Nothing happens if no player unit has the source index.
			if ( fud != null )
			{
				// A unit that belongs to a division lets that division do the swap. Otherwise the
				// target unit takes the source data through SetSwitch.
				if ( fud.division > DataSetDef.NONINDEX )
				{
					fud.DIVISION.SwitchUnit( suidx, duidx );
				}
				else
				{
					// 情報のスワップ
					UnitData dud = _userData.unitData.player.Find( a => a.index == duidx );
					dud.SetSwitch( fud );
				}
			}
		}

		public void RemoveSlgUnit( string unitAdvId )
		{
			// Unlike AddSlgUnit, the player unit is matched here on id, not unitDatas.id.
			var hds = LDHeroineDataSet.Instance.Find(a => a.advId == unitAdvId);
			if ( hds == null ) return;
			UnitData unitData = _userData.unitData.player.Find( x => x.id == hds.unitId );
			if ( unitData == null ) return;

			// 転生ONの時に転生対象キャラを追い出すとエラーが出るのでこの処理が必要
			if ( _Flg.ContainsKey( "unitUnchanging" ) && (bool)_Flg[ "unitUnchanging" ] ) return;

			// 編成から外す
			RemoveUnitData( unitData );
		}

		/// <summary>
		/// Only units in the Standby or Exist state lose their equipment. Null is ignored, and the
		/// unit's release state is not changed here.
		/// </summary>
		public static void RemoveUnitData( UnitData ud )
		{
			if ( ud != null )
			{
				if ( ud.release == (int)UnitAvailability.Standby || ud.release == (int)UnitAvailability.Exist )
					ud.RemoveEquipAll();
			}
		}

		// タイトルセレクター
		public void SetNewTitleSelector( string unitAdvId )
		{
			// Full-width numerals used to number the choices. Only indices 1–7 are used, so at
			// most seven titles can be shown.
			string[] numArray = { "０", "１", "２", "３", "４", "５", "６", "７" };

			// A panel labelled for this unit is preferred, then the generic "titleSelecter".
			// Either must have at least one selection.
			ViewControlData tSelect = _cuts.cuts.Find( a => 0 < a.select.Count && a.labelname == "titleSelecter_" + unitAdvId );

			// 見つからなかったら汎用パネルを選択
			if ( tSelect == null ) tSelect = _cuts.cuts.Find( a => 0 < a.select.Count && a.labelname == "titleSelecter" );

			if ( tSelect != null )
			{
				// 事故防止用
				if ( !_Flg.ContainsKey( "clearLaw" ) ) _Flg[ "clearLaw" ] = false;
				// These seeded keys matter because the code below reads "clearChaos" directly and
				// unboxes it.
				if ( !_Flg.ContainsKey( "clearChaos" ) ) _Flg[ "clearChaos" ] = false;
				if ( !_Flg.ContainsKey( "clearTrue" ) ) _Flg[ "clearTrue" ] = false;

				HeroineDataSet hds = LDHeroineDataSet.Instance.Find(a => a.advId == unitAdvId);

				if ( hds == null ) return;
				// 同じorigin持ちのキャラを全部持ってくる
				List<HeroineDataSet> originUnitDatas = LDHeroineDataSet.Instance.FindAll( a => a.origin == hds.origin );
				// 対象となるorigin持ちのユーザーデータが一つでもあれば
				UnitData typeUnitData = new UnitData();
				int beforeTitleIndex = DataSetDef.NONINDEX; // 現在獲得中のタイトル
				// The first released same-origin unit gives the index of the title it holds now,
				// so that title can be marked.
				foreach ( HeroineDataSet hdsNow in originUnitDatas )
				{
					typeUnitData = _userData.unitData.player.Find(x => x.id == hdsNow.unitId);
					// 「解放されている」かつ「unitId一致」
					if ( typeUnitData != null && typeUnitData.release != (int)UnitAvailability.Null && typeUnitData.release != (int)UnitAvailability.OtherUnit )
					{
						beforeTitleIndex = typeUnitData.titles[0].index;
						break;
					}
				}


				// 候補になりそうな配列に格納
				List<string> pTitleList = new List<string>();
				List<string> sTitleList = new List<string>();
				
				// currentHd is the save heroine whose active exchange entry is its own index and
				// whose status-0 advId matches the master entry.
				HeroineData currentHd = _userData.heroineData.Find(
					a => 
						a != null &&
						a.exchange[a.status] == a.index &&
						a.SetStatusData(0).advId == hds.advId
				);
				// fullTitle is a copy of prefix, so removing empty strings here leaves
				// hds.titleLists.prefix as it is.
				List<string> fullTitle = new List<string>( hds.titleLists.prefix );
				while ( fullTitle.Remove( "" ) ){}

				// Route filtering applies only when the unit has at least six non-empty prefixes.
				// Units with fewer always get the full lists.
				if ( 6 <= fullTitle.Count )
				{
					// This return also ensures currentHd is not null when gotTitleLow is read
					// below.
					if ( currentHd == null ) { return; }
					// LAW / TRUE / CHAOS で分岐
					if ( _userData.gameData.route == 1 || _userData.gameData.route == 3 ) // 法をクリアした
					{
						// 混沌解放前ならCHAOSモードのユニットタイトルは入れないようにする
						if ( !(bool)_Flg[ "clearChaos" ] )
						{
							// Entries are replaced by "" rather than removed, so that title i
							// stays in slot i. The number is what is left of the id once unitAdvId
							// is removed. For example, with unitAdvId "f1", "f1105" gives 105,
							// which is hidden until chaos is cleared.
							foreach ( string pNow in hds.titleLists.prefix ) 
							{
								// 空き文字列は除外
								if ( pNow.Length <= 1 )
								{
									pTitleList.Add( "" );
								}
								// 100以上のタイトルはchaosが解放されるまで使用できない
								else if ( 100 <= int.Parse( pNow.Replace( unitAdvId, "" ) ) )
								{
									pTitleList.Add( "" );
								}
								else
								{
									pTitleList.Add( pNow );
								}
							}
							foreach ( string sNow in hds.titleLists.suffix ) 
							{
								// 空き文字列は除外
								if ( sNow .Length <= 1 )
								{
									sTitleList.Add( "" );
								}
								else if ( 100 <= int.Parse( sNow.Replace( unitAdvId, "" ) ) )
								{
									sTitleList.Add( "" );
								}
								else
								{
									sTitleList.Add( sNow );
								}
							}
						}
						else // 混沌解放後はそのまま
						{
							// These are the master lists themselves, not copies; the code below
							// only reads them.
							pTitleList = hds.titleLists.prefix;
							sTitleList = hds.titleLists.suffix;
						}	
					}
					else if ( _userData.gameData.route == 2 && !currentHd.gotTitleLow )
					{
						// 100未満のタイトルは混沌ルートでは使用しない
						foreach ( string pNow in hds.titleLists.prefix ) 
						{
							// 空き文字列は除外
							if ( pNow.Length <= 1 )
							{
								pTitleList.Add( "" );
							}
							else if ( int.Parse( pNow.Replace( unitAdvId, "" ) ) < 100 )
							{
								pTitleList.Add( "" );
							}
							else
							{
								pTitleList.Add( pNow );
							}
						}
						foreach ( string sNow in hds.titleLists.suffix ) 
						{
							// 空き文字列は除外
							if ( sNow.Length <= 1 )
							{
								sTitleList.Add( "" );
							}
							else if ( int.Parse( sNow.Replace( unitAdvId, "" ) ) < 100 )
							{
								sTitleList.Add( "" );
							}			
							else
							{
								sTitleList.Add( sNow );
							}
						}
					}
					else
					{
						pTitleList = hds.titleLists.prefix;
						sTitleList = hds.titleLists.suffix;
					}
				}
				else
				{
					pTitleList = hds.titleLists.prefix;
					sTitleList = hds.titleLists.suffix;
				}
				


				// もしタイトルデータ用のテーブルのデータがインポートされていなかったら
				var tds = LDTitleDataSet.Instance;
				// With no title table loaded, the panel keeps its current text and state.
				if ( tds.Count == 0 ) return;
				// リストのタイトルを獲得する
				TitleDataSet pTds = new TitleDataSet();
				TitleDataSet sTds = new TitleDataSet();
				
				// j walks choices and titles in step, even past disabled choices; k counts shown
				// titles to number them. For example, with prefixes ["f101", "", "f103"], choice 0
				// reads "１．…", choice 1 is disabled and choice 2 reads "２．…".
				int j = 0;
				int k = 0;
				
				foreach( ViewSelectData vsd in tSelect.select )
				{
					// A choice is disabled when its slot is blank or past the end of either list.
					if ( pTitleList.Count <= j || sTitleList.Count <= j || pTitleList[ j ] == "" )
					{
						vsd.enable = false;
						j++;
						continue;
					}
					pTds = tds.Find( a => a.id == pTitleList[ j ] );
					sTds = tds.Find( a => a.id == sTitleList[ j ] );
					vsd.text = numArray[ k + 1 ] + "．" + pTds.name + sTds.name;
					// The held title is matched by prefix index against the one found above.
					if ( pTds.index == beforeTitleIndex ) // 今装備中のタイトルだった場合はわかるように文字足す
					{
						vsd.text = vsd.text + "【会得中】";
					}
					j ++;
					k ++;
				}
				// If no title could be shown, every choice is enabled again.
				if ( k == 0 )
				{
					foreach( ViewSelectData vsd in tSelect.select )
					{
						vsd.enable = true;
					}
				}
			}
		}

		// タイトル・メッセージNo.を指定して併合
		//int titleNo タイトル配列の何番目を指定するのか(何番目のタイトルを入力するのか)
		public int AddUnitTitle( string unitAdvId, int titleNo )
		{
			// もしタイトルデータ用のテーブルのデータがインポートされていなかったら
			var tds = LDTitleDataSet.Instance;
			// All failures return -1 as well, so the result never stops the scene.
			if ( tds.Count == 0 ) return -1;
			HeroineDataSet hds = LDHeroineDataSet.Instance.Find(a => a.advId == unitAdvId);
			if ( hds == null ) return -1;
			// 範囲外参照で落ちるのでエラー避け
			if ( titleNo < 0 || hds.titleLists.prefix.Count <= titleNo || hds.titleLists.suffix.Count <= titleNo )
			{
				return -1;
			}


			// 同じoriginを持つHeroineDataSet
			var originUnitDatas = LDHeroineDataSet.Instance.FindAll( a => a.origin == hds.origin );
			// リストのタイトルを獲得する
			TitleDataSet pTds = tds.Find(a => a.id == hds.titleLists.prefix[titleNo]);
			TitleDataSet sTds = tds.Find(a => a.id == hds.titleLists.suffix[titleNo]);


			// 対象となるorigin持ちのユーザーデータが一つでもあれば
			UnitData typeUnitData = new UnitData();
			// Only the first released same-origin unit gets the title pair. Its valor is also set
			// to the maximum and its stats recomputed.
			foreach ( HeroineDataSet nowHd in originUnitDatas )
			{
				typeUnitData = _userData.unitData.player.Find(x => x.id == nowHd.unitId);
				// 「解放されている」かつ「unitId一致」
				if ( typeUnitData != null && typeUnitData.release != (int)UnitAvailability.Null && typeUnitData.release != (int)UnitAvailability.OtherUnit )
				{
					typeUnitData.SetSkillTitleSkill( 0, pTds.index, pTds );
					typeUnitData.SetSkillTitleSkill( 1, sTds.index, sTds );
					typeUnitData.SetValor( DataSetDef.MAX_UNITDATA_VALOR );
					typeUnitData.GetStatusRefresh(typeUnitData.dominion);
					break;
				}
			}
			return -1;
		}

		public int AddBonusTitle( string none )
		{
			var tds = LDTitleDataSet.Instance;
			// With no title table, 0 is returned without checking any unit.
			if ( tds.Count == 0 ) return 0;
			UnitData ud = new UnitData();
			TitleDataSet pTds = new TitleDataSet();
			TitleDataSet sTds = new TitleDataSet();
			int result = 0;
			// Each Sub-type unit that has joined gets maximum valor and its first prefix and
			// suffix.
			foreach ( HeroineDataSet hd in LDHeroineDataSet.Instance.FindAll( a => a.type == (int)UnitType.Sub ) )
			{
				// タイトルが設定されていないサブヒロインがいた場合、スルー
				if ( hd.titleLists.prefix.Count == 0 || hd.titleLists.suffix.Count == 0 )
				{
					continue;
				}
				ud = _userData.unitData.player.Find( a => a.id == hd.unitId );

				// 加入していないユニットはスルー
				if ( ud.standby == (int)UnitStandbyStatus.Null || ud.release == (int)UnitAvailability.Null || ud.release == (int)UnitAvailability.OtherUnit )
				{
					continue;
				}

				// Valor「１００」に
				if ( DataSetDef.MAX_UNITDATA_VALOR != ud.valor )
				{
					ud.SetValor( DataSetDef.MAX_UNITDATA_VALOR );
					ud.GetStatusRefresh(ud.dominion);
				}
				pTds = tds.Find(a => a.id == hd.titleLists.prefix[0]);
				sTds = tds.Find(a => a.id == hd.titleLists.suffix[0]);

				// ヌル参照防止
				if ( pTds == null || sTds == null ) continue;

				// タイトルが異なる場合はダイレクトに差し替え
				if ( ud.titles[ 0 ].index != pTds.index || ud.titles[ 1 ].index != sTds.index )
				{
					ud.SetSkillTitleSkill( 0, pTds.index, pTds );
					ud.SetSkillTitleSkill( 1, sTds.index, sTds );
					ud.GetStatusRefresh(ud.dominion);
					result = -1;
				}

			}
			return result;
		}

		// ユニット側から解放条件を確認しに行く関数
		public int AddBonusUnit( string type, int param, string slgUnitId )
		{
			// The type gates the unlock. "law" needs route 1 or 3, "chaos" route 2, "true" route
			// 3, and "difficulty" or "berserk" need the matching level to be at least param. Any
			// other type has no gate. A failed gate returns 0.
			switch ( type )
			{
				case "law":
					if ( _userData.gameData.route != 1 && _userData.gameData.route != 3 ) // 法をクリアした
						return 0; // 強制ストップ
					break;
				case "chaos":
					if ( _userData.gameData.route != 2 ) // 混沌をクリアした
						return 0; // 強制ストップ
					break;
				case "true":
					if ( _userData.gameData.route != 3  ) // 真をクリアした
						return 0; // 強制ストップ
					break;
				case "difficulty":
					if ( _userData.gameData.difficulty < param ) // 指定難易度に達した
						return 0; // 強制ストップ
					break;
				case "berserk":
					if ( _userData.gameData.difficulty2 < param ) // 指定難易度２に達した
						return 0; // 強制ストップ
					break;
				default:
					break;
			}

			// The player unit is matched on unitDatas.id and the master entry on unitId, both
			// equal to slgUnitId.
			UnitData ud = _userData.unitData.player.Find( x => x.unitDatas.id == slgUnitId );

			HeroineDataSet hds = LDHeroineDataSet.Instance.Find( a => a.unitId == slgUnitId );
			var originUnitDatas = LDHeroineDataSet.Instance.FindAll( a => a.origin == hds.origin );

			bool canAppear = true;
			// もし同じorigin持ちのキャラが既に解放されていたら出現させない
			if ( 0 < originUnitDatas.Count )
			{
				// A unit marked OtherUnit is blocked while any same-origin unit has a release
				// state other than Null.
				if ( ud.release == (int)UnitAvailability.OtherUnit )
				{
					foreach ( HeroineDataSet hdsNow in originUnitDatas )
					{
						if ( _userData.unitData.player.Find(x => x.id == hdsNow.unitId).release != (int)UnitAvailability.Null)
						{
							canAppear = false;
							break;
						}
					}
				}
				else
				{
					// Otherwise the unit can appear only while it is not yet on standby.
					canAppear = ud.standby == (int)UnitStandbyStatus.Null || ud.release == (int)UnitAvailability.OtherUnit;
				}
			}
			if ( canAppear )
			{
				// 入手した時に呼び出し、経験値以外一度にすんなりSETできる
				if ( ud.release == (int)UnitAvailability.Null )
				{
					// 経験値差補正
					int maxExp = 0;
					int currentExp = 0;
					// Same exp catch-up as AddSlgUnit: a never-released unit is raised to the best
					// exp among the units sharing the origin of advId "a".
					HeroineDataSet originData = LDHeroineDataSet.Instance.Find(a => a.advId == "a" );
					if ( originData != null )
					{
						var shinHds = LDHeroineDataSet.Instance.FindAll( a => a.origin == originData.origin );
						UnitData heroData = new UnitData();
						foreach( HeroineDataSet heroHds in shinHds )
						{
							heroData = _userData.unitData.player.Find(x => x.id == heroHds.unitId);
							currentExp = heroData.levelData.exp;
							if ( maxExp < currentExp )
							{
								maxExp = currentExp;
							}
						}
					}
					if ( ud.levelData.exp < maxExp )
					{
						ud.levelData.exp = maxExp;
					}
				}
				// SLGユニットに出現させる
				ud.standby = (int)UnitStandbyStatus.Standby;
				ud.release = (int)UnitAvailability.Exist;
				ud.GetStatusRefresh(ud.dominion);
				// -1 means the unit was placed. The 0 below means it was not.
				return -1;
			}
			return 0;
		}


		public void UnitUnchanging( bool mode )
		{
			// The key is never created here. When it is missing, the ContainsKey checks elsewhere
			// treat the swap system as off.
			if ( _Flg.ContainsKey( "unitUnchanging" ) )
				_Flg[ "unitUnchanging" ] = mode;
		}


		// 仲間になっているユニットにタイトルを付与する
		public void AddUnitTitleVbs( string none )
		{
			// シズちゃんと鬼道乱
			if ( UserDataSet.Save.heroineData[ 10 ].joinedAdv || UserDataSet.Save.heroineData[ 44 ].joinedAdv || UserDataSet.Save.heroineData[ 45 ].joinedAdv ) AddUnitTitle( "k", 0 );

			// エニアイちゃんとアガルタ転生エニアイちゃん
			if ( UserDataSet.Save.heroineData[ 12 ].joinedAdv || UserDataSet.Save.heroineData[ 47 ].joinedAdv ) AddUnitTitle( "m", 0 );

			// 進ちゃんと無法者進ちゃんとチャームラヴ進ちゃん
			if ( UserDataSet.Save.heroineData[ 13 ].joinedAdv || UserDataSet.Save.heroineData[ 48 ].joinedAdv || UserDataSet.Save.heroineData[ 49 ].joinedAdv ) AddUnitTitle( "n", 0 );

			if ( UserDataSet.Save.heroineData[ 22 ].joinedAdv || UserDataSet.Save.heroineData[ 57 ].joinedAdv ) AddUnitTitle( "y1", 0 );
			if ( UserDataSet.Save.heroineData[ 23 ].joinedAdv ) AddUnitTitle( "y2", 0 );
			if ( UserDataSet.Save.heroineData[ 24 ].joinedAdv ) AddUnitTitle( "y3", 0 );
			if ( UserDataSet.Save.heroineData[ 25 ].joinedAdv || UserDataSet.Save.heroineData[ 58 ].joinedAdv ) AddUnitTitle( "y4", 0 );
		}

		public void unitflagset( int id, bool value )
		{
			UserDataSet.Save.heroineData[id].lockMode = value;
		}

		public void unitflagsuball( string none )
		{
			// 任意解放開放状態にあるユニットを強制開放
			if ( UserDataSet.Save.heroineData[5].lockModeInt == 1) UserDataSet.Save.heroineData[5].lockMode = true;
			if ( UserDataSet.Save.heroineData[6].lockModeInt == 1) UserDataSet.Save.heroineData[6].lockMode = true;
			if ( UserDataSet.Save.heroineData[7].lockModeInt == 1) UserDataSet.Save.heroineData[7].lockMode = true;
			if ( UserDataSet.Save.heroineData[8].lockModeInt == 1) UserDataSet.Save.heroineData[8].lockMode = true;
			if ( UserDataSet.Save.heroineData[9].lockModeInt == 1) UserDataSet.Save.heroineData[9].lockMode = true;
			if ( UserDataSet.Save.heroineData[11].lockModeInt == 1) UserDataSet.Save.heroineData[11].lockMode = true;
			if ( UserDataSet.Save.heroineData[15].lockModeInt == 1) UserDataSet.Save.heroineData[15].lockMode = true;
		}
	}
}
