/*
 * View whose only behaviour is one log call on Start.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;
using UnityEngine.Events;

public class KJRegisterFile: SelbenexView
{
	// Use this for initialization
	void Start () {
		SelbenexUtil.Log("注册协议");
	}
}
