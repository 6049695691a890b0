/*
 * A view component whose Start is empty, so it adds nothing beyond its base view.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;

public class SystemMsgLoadMore : SelbenexView
{
	private void Start()
	{
	}
}
