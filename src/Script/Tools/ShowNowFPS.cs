/*
 * Measures the frame rate and draws it as a label near the top-left corner of the screen. Each
 * frame adds timeScale divided by deltaTime to a running sum. When _updata seconds have passed,
 * the average over the counted frames becomes the displayed text and the counters reset.
 */
using UnityEngine;

public class ShowNowFPS : MonoBehaviour
{
	public string m_FPS;
	private float _accum;
	private int _frames;
	private float _timeLeft;

	GUIStyle style;
	/// <summary>
	/// 刷新才帧率时间
	/// </summary>
	private float _updata = 1;

	void Start()
	{
		_timeLeft = _updata;
		style = new GUIStyle();
		style.fontSize = 30;
	}

	void Update()
	{

		_timeLeft -= Time.deltaTime;
		_accum += Time.timeScale / Time.deltaTime;
		++_frames;
		if (_timeLeft <= 0.0)
		{
			// For example, 60 frames of 1/60 s at timeScale 1 add up to 3600, which gives
			// "60.00FPS".
			float fps = _accum / _frames;
			string format = System.String.Format("{0:F2}FPS", fps);
			m_FPS = format;
			_timeLeft = _updata;
			_accum = 0.0f;
			_frames = 0;
		}
	}
	void OnGUI()
	{
		GUI.Label(new Rect(10, 0, 120, 40), m_FPS, style);
	}
}
