/*
 * Wires its single button to show a fixed notice dialog through ViewManager when clicked.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class CardPackage : SelbenexView
{
	public Button mBut;

	void Awake()
	{
		mBut.onClick.AddListener(OnClickBut);
	}

	void OnClickBut()
	{
		ViewManager.inst.ShowDialog("本功能需在医疗直通车受理成功后才可使用~");
	}
}
