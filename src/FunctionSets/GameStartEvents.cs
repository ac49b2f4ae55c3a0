using UnityEngine;
using DG.Tweening;
using TMPro;
using DataSet;
using UnityEngine.SceneManagement;
using FunctionSets.Advanced;
using UnityEngine.UI;
using FunctionSets.Cutscene;
using FunctionSets.Battle;
using Status = PlayerStatus.Status;
using PARAMETER = PlayerStatus.PARAMETER;
using EQUIPMENT = PlayerStatus.EQUIPMENT;
using AIM = BattleManager.AIM;

namespace FunctionSets
{
  //======================================================================
  //        ゲーム開始イベント 関数セット
  //  機能) ゲーム開始時に行なうイベントを行う
  //========================================================================= 
    public partial class GameStartEvents : FunctionSetBase
    {
     
    }


}
