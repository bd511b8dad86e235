/*
 * Requests a battle start. StartBattle builds a left and a right team of one BattleTeam each, with
 * fixed user and property ids, and passes them with 100 to BattleToyModel.StartBattle. OnResult
 * logs the returned battle id unless it is -1.
 */
using UnityEngine;
using System.Collections.Generic;
using AssemblyCSharp;

public class BattleToyCrtl : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// 开始对战
    /// </summary>
    void StartBattle()
    {
        List<BattleTeam> leftBattleTeam = new List<BattleTeam>();
        BattleTeam battleTeam = new BattleTeam();
        battleTeam.userId = 6;
        battleTeam.propertyId = 60;
        leftBattleTeam.Add(battleTeam);
        List<BattleTeam> rightBattleTeam = new List<BattleTeam>();
        // A new BattleTeam is created for the right side, so the left list keeps its own entry.
        battleTeam = new BattleTeam();
        battleTeam.userId = 7;
        battleTeam.propertyId = 70;
        rightBattleTeam.Add(battleTeam);

        BattleToyModel.StartBattle(100, leftBattleTeam, rightBattleTeam, OnResult);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnResult(int battleId, ErrorBean errorBean)
    {
        if (battleId != -1) {
            Debug.Log ("battleId:" + battleId.ToString ());
        }
    }
}
